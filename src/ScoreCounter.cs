using UnityEngine;

public class ScoreCounter : MonoBehaviour
{
	private const int ROUNDS = 10;

	public static string result;
	// Index player - 1: a bonus is pending for that player's next throw.
	public bool[] spare, strike;

	// Past this z the ball has left the lane.
	public float laneEnd = 18.0f;
	public float countDelay = 1.5f;
	public float nextDelay = 1.0f;
	public float slowMotionScale = 0.3f;

	bool watch, slowMotion;
	int standing;

	void Awake()
	{
		GameEvents.GameStart += GameStart;
		GameEvents.ThrowStart += ThrowStart;
		GameEvents.SlowMotionStart += SlowOn;
		GameEvents.GameEnd += Stop;
	}

	void GameStart()
	{
		spare = new bool[Stats.players];
		strike = new bool[Stats.players];
		Stop();
	}

	void ThrowStart()
	{
		standing = Pin.pinsLeft;
		watch = true;
	}

	void Update()
	{
		if (watch && Ball.obj.position.z > laneEnd) {
			watch = false;
			GameEvents.OnThrowEnd();
			SlowOff();
			// The pins get a moment to fall before the throw is counted.
			Invoke("Count", countDelay);
		}
	}

	void Count()
	{
		GameEvents.OnCountScore();
		int p = Stats.currPlayer - 1;
		int pins = standing - Pin.pinsLeft;
		// Same rule as ButtonsNGUI.SkipButton: a pending bonus doubles the throw, and only a doubled
		// 10 (20) keeps it.
		if (spare[p] || strike[p]) {
			pins *= 2;
			if (pins != 20)
				strike[p] = spare[p] = false;
		}
		if (Pin.pinsLeft == 0) {
			if (Stats.throws == 1) {
				strike[p] = true;
				result = Language.strike;
				GameEvents.OnStrike();
			} else {
				spare[p] = true;
				result = Language.spare;
				GameEvents.OnSpare();
			}
		}
		Stats.score[p] += pins;
		Invoke("Next", nextDelay);
	}

	// Moves play on; whatever is still pending for this throw is dropped.
	public void Next()
	{
		Stop();
		if (Stats.throws == 1 && Pin.pinsLeft > 0) {
			GameEvents.OnNextThrow();
		} else if (Stats.round == ROUNDS && Stats.currPlayer == Stats.players) {
			GameEvents.OnGameResults();
		} else {
			GameEvents.OnNextRound();
		}
	}

	void Stop()
	{
		watch = false;
		CancelInvoke();
		SlowOff();
	}

	void SlowOn()
	{
		slowMotion = true;
		Time.timeScale = slowMotionScale;
	}

	void SlowOff()
	{
		if (slowMotion) {
			slowMotion = false;
			Time.timeScale = 1;
			GameEvents.OnSlowMotionEnd();
		}
	}
}
