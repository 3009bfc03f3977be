/*
 * Keeps a top-ten table in PlayerPrefs under indexed keys, loaded on Awake and updated at GameEnd
 * with every player's score, or only the first one in game mode 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighScores : MonoBehaviour
{
	public static List<string> Names;
	public static List<int> Scores;

	void Awake ()
	{
		GameEvents.GameEnd += GameEnd;
		Get ();
	}
	public static void Get()
	{

		Names=new List<string>();
		Scores=new List<int>();
		for(int i=0; i<10; i++)
		{
			// A missing score key returns -1, so empty slots are skipped.
			if(PlayerPrefs.GetInt("HighScore"+i,-1)!=-1)
			{
				Names.Add(PlayerPrefs.GetString("HighScoreName"+i));
				Scores.Add(PlayerPrefs.GetInt("HighScore"+i));
			}
		}
	}

	public static void Set(string name, int score)
	{
		if(score==0)
			return;
		// Inserts before the first lower score, so equal scores go after. With ten entries and no
		// lower one, i never equals Count and nothing is added; a zero score is never recorded.
		for(int i=0; i<10; i++)
		{
			if(i<Scores.Count && score>Scores[i])
			{
				Scores.Insert(i, score);
				Names.Insert(i, name);
				UpdateHS();
				break;
			}
			else if(i==Scores.Count)
			{
				Scores.Add(score);
				Names.Add(name);
				UpdateHS();
				break;
			}
		}
	}
	static void UpdateHS()
	{
		for(int i=0; i<Scores.Count && i<10; i++)
		{
			PlayerPrefs.SetString("HighScoreName"+i, Names[i]);
			PlayerPrefs.SetInt("HighScore"+i,Scores[i]);
		}
	}
	
	void GameEnd ()
	{
		if(Stats.gameMode==2)
		{
			Set (Stats.names[0], Stats.score[0]);
		}
		else
		{
			for(int i=0; i<Stats.players; i++)
			{
				Set (Stats.names[i], Stats.score[i]);
			}
		}
	}
}
