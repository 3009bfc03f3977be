/*
 * Drives the in-game HUD from shared Stats: labels are refreshed every frame, game start and end
 * toggle the HUD objects, and one result label shows strikes, spares, player names, slow-motion
 * hits and final results, mostly hidden again after a one-second timer.
 */
using UnityEngine;

public class StatsNGUI : MonoBehaviour
{
	public UILabel[]
	ScoreLabel,
	NameLabel;

	public UILabel
	RoundLabel,
	ThrowsLabel,
	ResultLabel;

	public GameObject
	PinsMap,
	Buttons,
	NamesBG,
	BallControls,
	HUD1,
	ScoreboardPanel;

	void Awake()
	{
		GameEvents.Strike += ShowResult;
		GameEvents.Spare += ShowResult;
		GameEvents.GameStart += GameStart;
		GameEvents.GameEnd += GameEnd;
		// GameResults handlers run in subscription order, so the HUD is hidden before the
		// scoreboard and results are shown.
		GameEvents.GameResults += GameEnd;
		GameEvents.GameResults += ShowGameResults;
		GameEvents.GameStart += ShowRound;
		GameEvents.NextRound += ShowRound;

		GameEvents.NextThrow += ShowRound;
		GameEvents.SlowMotionStart += ShowGreatHit;
		GameEvents.SlowMotionEnd += HideResult;
	}

	// Update is called once per frame
	void Update () 
	{
		// Reads index i of ScoreLabel, NameLabel, score and names for each player, so all four
		// need at least Stats.players entries.
		for(int i=0; i<Stats.players; i++)
		{
			ScoreLabel[i].text=Stats.score[i]+"";
			NameLabel[i].text=Stats.names[i];
		}
		RoundLabel.text=Stats.round+"";
		ThrowsLabel.text=Stats.throws+"";
	}

	void GameStart()
	{
		HideResult();
		for(int i=0; i<Stats.players; i++)
		{
			NGUITools.SetActive(ScoreLabel[i].gameObject, true);
			NGUITools.SetActive(NameLabel[i].gameObject, true);
		}

		NGUITools.SetActive(NamesBG, true);
		NGUITools.SetActive(ThrowsLabel.gameObject, true);
		NGUITools.SetActive(RoundLabel.gameObject, true);
		NGUITools.SetActive(Buttons, true);
		NGUITools.SetActive(HUD1, true);
		NGUITools.SetActive(PinsMap, true);
		NGUITools.SetActive(BallControls, true);
	}
	void GameEnd()
	{
		HideResult();
		for(int i=0; i<Stats.players; i++)
		{
			NGUITools.SetActive(ScoreLabel[i].gameObject, false);
			NGUITools.SetActive(NameLabel[i].gameObject, false);
		}

		NGUITools.SetActive(NamesBG, false);
		NGUITools.SetActive(ThrowsLabel.gameObject, false);
		NGUITools.SetActive(RoundLabel.gameObject, false);
		NGUITools.SetActive(Buttons, false);
		NGUITools.SetActive(HUD1, false);
		NGUITools.SetActive(PinsMap, false);
		NGUITools.SetActive(BallControls, false);
	}

	void ShowResult()
	{
		ResultLabel.text=ScoreCounter.result;
		ResultLabel.effectColor=Color.green;
		NGUITools.SetActive(ResultLabel.gameObject, true);
		// Hides the label after one second; any pending hide is cancelled first so an older
		// timer cannot cut off a newer message.
		CancelInvoke ("HideResult");
		Invoke("HideResult", 1);
	}
	void HideResult()
	{
		CancelInvoke ("HideResult");
		NGUITools.SetActive(ResultLabel.gameObject, false);
		ResultLabel.effectColor=Color.black;
	}
	void ShowRound()
	{
		// Outside game mode 1, flashes the current player's name for a second; currPlayer counts
		// from 1.
		if (Stats.gameMode != 1) {
			ResultLabel.text = Stats.names [Stats.currPlayer - 1];
			NGUITools.SetActive (ResultLabel.gameObject, true);
			CancelInvoke ("HideResult");
			Invoke ("HideResult", 1);
		}
	}
	void ShowGameResults()
	{
		CancelInvoke ("HideResult");
		NGUITools.SetActive (ScoreboardPanel, true);
		ResultLabel.text = string.Empty;
		if (Stats.players > 1) {
						int best = 0;

						// Keeps the first index of the highest score, and the next loop lists
						// every tied name: scores {90, 120, 120} give best 1 and list the last two
						// names.
						for (int i = 1; i < Stats.score.Length; i++) {
								if (Stats.score [best] < Stats.score [i]) {
										best = i;
								}

						}

						for (int j = 0; j < Stats.score.Length; j++) {
								if (Stats.score [j] == Stats.score [best]) {
										ResultLabel.text += Stats.names [j] + "\n";
								}
						}
						ResultLabel.text += Language.bestScore+": " + Stats.score [best] + "\n";
					
					// In game mode 2 the outcome depends on whether index 0 holds the top score;
					// ties favour index 0 because best only moves on a strictly higher score.
					if(Stats.gameMode == 2)
					{
						if(best == 0)//player
						{
							if(CareerNGUI.NextWin())
								ResultLabel.text += "\n"+Language.newContentUnlocked+": "+CareerNGUI.RewardAt(CareerNGUI.level);
							AI.DifficultyUp();
						}
						else{
							AI.DifficultyDown();
						}
					}
		} else {
				ResultLabel.text = Language.score+": "+Stats.score[0];
		}
		NGUITools.SetActive (ResultLabel.gameObject, true);
	}
	void ShowGreatHit()
	{
		// No timer is set here; the label stays until SlowMotionEnd calls HideResult.
		ResultLabel.text = Language.greatHit;
		ResultLabel.effectColor=Color.yellow;
		NGUITools.SetActive (ResultLabel.gameObject, true);
	}
}
