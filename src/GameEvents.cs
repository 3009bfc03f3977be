/*
 * Static hub of parameterless game events: any class subscribes with += and raises an event
 * through its matching On method, which calls every handler synchronously in subscription order
 * and then writes the event name to the console log. Because the events are static, subscribers
 * need no reference to a GameEvents instance.
 */
using UnityEngine;

public class GameEvents : MonoBehaviour
{
	/// <summary>
	/// Every event uses this argument-free signature, so handlers receive no data with the call.
	/// </summary>
	public delegate void EventHandler();
	public static event EventHandler
		GameStart,
		GameStartAnim,
		GameEnd,
		
		CountScore,

		NextThrow,
		NextPlayer,
		NextRound,

		ThrowStart,
		ThrowEnd,

		Pause,
		Resume,

		SlowMotionStart,
		SlowMotionEnd,

		GameResults,

		PinHit,
		Strike,
		Spare;

	public static void OnCountScore(){
		// The null test is needed because an event with no subscribers is null, and invoking it
		// would throw NullReferenceException; each On method below repeats this pattern. The log
		// line runs even with no handlers, after all handlers return.
		if(GameEvents.CountScore != null)
			GameEvents.CountScore();
		Debug.Log("OnCountScore");
	}
	public static void OnNextRound(){
		if(GameEvents.NextRound != null)
			GameEvents.NextRound();
		Debug.Log("OnNextRound");
	}
	public static void OnNextThrow(){
		if(GameEvents.NextThrow != null)
			GameEvents.NextThrow();
		Debug.Log("OnNextThrow");
	}
	public static void OnNextPlayer(){
		if(GameEvents.NextPlayer != null)
			GameEvents.NextPlayer();
		Debug.Log("OnNextPlayer");
	}


	public static void OnThrowStart(){
		if(GameEvents.ThrowStart != null)
			GameEvents.ThrowStart();
		Debug.Log("OnThrowStart");
	}
	public static void OnThrowEnd(){
		if(GameEvents.ThrowEnd != null)
			GameEvents.ThrowEnd();
		Debug.Log("OnThrowEnd");
	}

	public static void OnSlowMotionStart(){
		if(GameEvents.SlowMotionStart != null)
			GameEvents.SlowMotionStart();
		Debug.Log("OnSlowMotionStart");
	}
	public static void OnSlowMotionEnd(){
		if(GameEvents.SlowMotionEnd != null)
			GameEvents.SlowMotionEnd();
		Debug.Log("OnSlowMotionEnd");
	}


	public static void OnGameEnd(){
		if(GameEvents.GameEnd != null)
			GameEvents.GameEnd();
		Debug.Log("OnGameEnd");
	}

	public static void OnGameStart(){
		if(GameEvents.GameStart != null)
			GameEvents.GameStart();
		Debug.Log("OnGameStart");
	}
	
	public static void OnGameStartAnim(){
		if(GameEvents.GameStartAnim != null)
			GameEvents.GameStartAnim();
		Debug.Log("OnGameStartAnim");
	}


	public static void OnPinHit(){
		if(GameEvents.PinHit != null)
			GameEvents.PinHit();
		Debug.Log("OnPinHit");
	}	
	public static void OnStrike(){
		if(GameEvents.Strike != null)
			GameEvents.Strike();
		Debug.Log("OnStrike");
	}
	public static void OnSpare(){
		if(GameEvents.Spare != null)
			GameEvents.Spare();
		Debug.Log("OnSpare");
	}


	public static void OnGameResults(){
		if(GameEvents.GameResults != null)
			GameEvents.GameResults();
		Debug.Log("OnGameResults");
	}


	public static void OnPause(){
		if(GameEvents.Pause != null)
			GameEvents.Pause();
		Debug.Log("OnPause");
	}
	public static void OnResume(){
		if(GameEvents.Resume != null)
			GameEvents.Resume();
		Debug.Log("OnResume");
	}
}
