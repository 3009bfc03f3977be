/*
 * Drives the computer opponent in game mode 2 and saves tournament progress to PlayerPrefs. On
 * each next-throw or next-player event it hides the ball controls, then 0.2 seconds later either
 * throws for any player above 1, or saves the scores and round and shows the controls again for
 * player 1. A static difficulty, loaded from PlayerPrefs at game start and end, narrows the random
 * horizontal aim as it rises.
 */
using UnityEngine;

public class AI : MonoBehaviour {
	public GameObject BallControlsPanel;
	public BallControls BallControlsScript;

	private Vector2 delta;
	public static float minDifficulty = -3.0f;
	public static float maxDifficulty = 3.0f;
	/// <summary>
	/// Kept between minDifficulty and maxDifficulty, -3 to 3, by the two methods below.
	/// </summary>
	public static float difficulty;
	
	void Awake () {
		GameEvents.GameResults += new GameEvents.EventHandler( EndTournament );
		GameEvents.NextThrow += new GameEvents.EventHandler( NextPlayer );
		GameEvents.NextPlayer += new GameEvents.EventHandler( NextPlayer );
		GameEvents.GameStart += new GameEvents.EventHandler( GameStart );
		GameEvents.GameEnd += new GameEvents.EventHandler( GameStart );
	}
	
	void EndTournament () {
		PlayerPrefs.DeleteKey( "savedTournament" );
	}
	
	public static void DifficultyUp () {
		// Steps up by 0.2 but down by 0.3, and each change is clamped and saved at once.
		difficulty += 0.2f;
		if (difficulty > maxDifficulty) difficulty = maxDifficulty;
		PlayerPrefs.SetFloat( "difficulty", difficulty );
	}
	
	public static void DifficultyDown () {
		difficulty -= 0.3f;
		if (difficulty < minDifficulty) difficulty = minDifficulty;
		PlayerPrefs.SetFloat( "difficulty", difficulty );
	}
	
	void NextPlayer2 () {
		if (Stats.currPlayer > 1) {
			// At difficulty 0 the aim is drawn from -4.8 to 4.8. At 3 it shrinks to -1.8 to 1.8,
			// and at -3 it widens to -7.8 to 7.8.
			delta.x = Random.Range(-4.8f + difficulty, 4.8f - difficulty);
			delta.y = 50.0f;
			BallControlsScript.Throw(delta);
		}
		else if (Stats.currPlayer == 1) {
			PlayerPrefs.SetInt( "savedTournament", 1 );
			for (int i = 0; i < Stats.players; i++) {
				PlayerPrefs.SetInt( "savedScore" + i, Stats.score[i] );
			}
			PlayerPrefs.SetInt( "savedRound", Stats.round );
			NGUITools.SetActive( BallControlsPanel, true );
		}
	}
	
	void NextPlayer () {
		if (Stats.gameMode == 2) {
			NGUITools.SetActive( BallControlsPanel, false );
			// NextPlayer2 is called by name after the delay.
			Invoke( "NextPlayer2", 0.2f );
		}
	}
	
	void GameStart () {
		difficulty = PlayerPrefs.GetFloat( "difficulty" );
		NGUITools.SetActive( BallControlsPanel, true );
		
		// Drops a pending NextPlayer2 so that a throw queued before the game started or ended does
		// not fire.
		CancelInvoke();
	}
}
