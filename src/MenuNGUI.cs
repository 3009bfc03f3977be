/*
 * Answers the menu and pause buttons. A mode button fills Stats with the mode, player count and
 * names, hides the menu and raises the start event. Resume, Quit and BackToMenu switch panels and
 * set game time back to normal.
 */
using UnityEngine;

public class MenuNGUI : MonoBehaviour
{
	public GameObject
	MenuPanel,
	PauseMenu,
	GamePanel,
	ScoreboardPanel;

	public Tutorial TutorialScript;
	// How many players a multiplayer game has.
	public int players;

	void Awake()
	{
		GameEvents.Pause += Pause;
	}

	public void Play(int mode, string[] names)
	{
		Stats.gameMode = mode;
		Stats.players = names.Length;
		Stats.names = names;
		NGUITools.SetActive(MenuPanel, false);
		GameEvents.OnGameStartAnim();
	}

	void QuickGame()
	{
		Play(1, new string[] { Language.player });
	}
	void Multiplayer()
	{
		string[] names = new string[players];
		for(int i=0; i<players; i++)
		{
			// With players at 2 the names are "Player 1" and "Player 2".
			names[i] = Language.player + " " + (i + 1);
		}
		Play(3, names);
	}
	void TutorialButton()
	{
		TutorialScript.Reset();
	}

	void Pause()
	{
		// Game time stops until Resume or Quit sets the scale back to 1.
		Time.timeScale = 0;
	}
	void Resume()
	{
		NGUITools.SetActive(PauseMenu, false);
		NGUITools.SetActive(GamePanel, true);
		Time.timeScale = 1;
		GameEvents.OnResume();
	}
	void Quit()
	{
		NGUITools.SetActive(PauseMenu, false);
		Time.timeScale = 1;
		BackToMenu();
	}
	// Also the results scoreboard's button.
	void BackToMenu()
	{
		NGUITools.SetActive(ScoreboardPanel, false);
		NGUITools.SetActive(GamePanel, false);
		NGUITools.SetActive(MenuPanel, true);
		GameEvents.OnGameEnd();
	}
}
