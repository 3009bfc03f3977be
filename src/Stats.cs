using UnityEngine;

public class Stats : MonoBehaviour {
	public static int[] score;
	public static string[] names;

	public static int round; 
	public static int throws; 

	//IMPORTANT: current player position in scoreboard
	public static int currPlayer; 
	public static int players; 

	//GameMode: 1-Quick&&Online 2- Tournament 
	public static int gameMode;

	void Awake(){
		players = 1;
		
		GameEvents.GameStart += GameStart;
		GameEvents.NextRound += RoundUp;
		GameEvents.NextThrow += ThrowsUp;
	}

	//Round and player count, decide first player
	private void GameStart(){
		// The array is sized from players, so players must be set before GameStart; saved scores
		// are read per index as savedScore0, savedScore1 and so on.
		score = new int[players];
		//Tournament load save
		if(gameMode==2 && PlayerPrefs.GetInt("savedTournament")==1){
			for(int i=0;i<players;i++){
				score[i] = PlayerPrefs.GetInt("savedScore"+i);
			}
			// RoundUp is called here for its throws reset to 1; the round and player it sets are
			// overwritten just below.
			RoundUp();

			round = PlayerPrefs.GetInt("savedRound");
		} else {
			for(int i=0;i<players;i++){
				score[i] = 0;
			}
			RoundUp();

			round = 1;
		}

		currPlayer = 1;

		GameEvents.OnNextPlayer();
	}

	private void RoundUp(){
		//Is last player?
		if(currPlayer < players){ // NextPlayer
			currPlayer++;
		} else { //Next round, first player again
			round++;

			currPlayer =  1;
		}

		GameEvents.OnNextPlayer();
		
		throws = 1;
	}

	private void ThrowsUp(){
		throws++;
	}
}
