/*
 * Drives the pause menu and the skip panel: ThrowStart may show the panel, while game start, game
 * end and throw end hide it, and pressing it books a simulated result before advancing.
 */
using UnityEngine;

public class ButtonsNGUI : MonoBehaviour
{
	public GameObject
	
	PauseMenu,
	GamePanel,
	SkipButtonPanel;

	public ScoreCounter ScoreCounterScript;
	bool checkBallOut;

	void Awake(){
		GameEvents.ThrowStart += ShowSkip;
		GameEvents.GameStart += HideSkip;
		GameEvents.GameEnd += HideSkip;
		GameEvents.ThrowEnd += HideSkip;
	}
	void OnApplicationPause() {
		PauseButton();
	}
	void PauseButton() {
		NGUITools.SetActive(PauseMenu, true);
		NGUITools.SetActive(GamePanel, false);
		GameEvents.OnPause ();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			PauseButton();
	     }
		// Set only on throws where ShowSkip allows it; the panel reappears once the ball passes
		// 0.75 sideways before z reaches 20.
		if (checkBallOut) {
			if (Mathf.Abs(Ball.obj.position.x) > 0.75f ) {
				if (Ball.obj.position.z < 20) {
					NGUITools.SetActive(SkipButtonPanel, true);
				}
			}
		}
	}

	void ShowSkip(){
		if (Stats.gameMode == 2 && Stats.currPlayer > 1 && Stats.throws == 1) {
			NGUITools.SetActive(SkipButtonPanel, true);
			Invoke("HideSkip",1.5f);
		}
		checkBallOut = (Stats.currPlayer == 1 || Stats.gameMode == 3);
	}
	void HideSkip() {
		checkBallOut = false;
		NGUITools.SetActive(SkipButtonPanel, false);
		CancelInvoke ("HideSkip");
	}
	void SkipButton()
	{
		if (!checkBallOut) {
			Pin.pinsLeft = 0;
			// Integer Random.Range excludes its upper bound, and results above 10 are capped. A
			// doubled 20 keeps the strike or spare flags, any other doubled count clears them, and
			// an unflagged 10 sets spare.
			int pins = Random.Range (2 + (int)(2 * AI.difficulty), 12 + (int)AI.difficulty);
			if (pins > 10)
				pins = 10;
			if (ScoreCounterScript.spare [Stats.currPlayer - 1] || ScoreCounterScript.strike [Stats.currPlayer - 1]) {
				pins *= 2;
				if (pins != 20)
					ScoreCounterScript.strike [Stats.currPlayer - 1] = ScoreCounterScript.spare [Stats.currPlayer - 1] = false;

			} else if (pins == 10) {
				ScoreCounterScript.spare [Stats.currPlayer - 1] = true;
			}
			Stats.score [Stats.currPlayer - 1] += pins;
		}
		ScoreCounterScript.Next();
		HideSkip ();
	}
}
