// One test a job of shared/JOBS.md, through the example's scene and typed commands, then the rules
// that the jobs rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the bowling example end to end. Each test builds a fresh scene with Start, feeds typed
/// commands such as click, drag, tilt, wait and key to the Host, then checks the static game state
/// in Stats, Pin, AI, CareerNGUI, HighScores and PlayerPrefs, along with which objects are shown
/// and what labels read. That state is static and shared across tests, so parallel runs are
/// switched off for the assembly and Start resets GameEvents and the prefs file first. Throw and
/// Until step the engine frame by frame until play moves on, and CaptureLog collects console output
/// so asserts can look for event names in it.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Replaced by each Start, so a test that starts twice talks only to the second scene.
	/// </summary>
	Host host;

	// A new scene, as after a restart of the app, then the menu button and the intro. The
	// PlayerPrefs file starts empty unless the app restarts with the prefs it had.
	void Start(string button = "QuickGame", bool tutorialDone = true, bool keepPrefs = false)
	{
		// Sets every non-public static field of GameEvents to null, so nothing an earlier scene
		// stored there carries into this one.
		foreach (FieldInfo f in typeof(GameEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			f.SetValue(null, null);
		// One fixed file in the temp folder, shared by every test.
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "bowling-tests-prefs.txt");
		// keepPrefs mimics an app restart with saved data, which the high score and career resume
		// tests need.
		if (!keepPrefs)
			File.Delete(PlayerPrefs.file);
		// The tutorial test finishes with this key at 3, so presetting it skips Step1Panel.
		if (tutorialDone)
			PlayerPrefs.SetInt("tutorial", 3);
		host = new Host();
		// A null button leaves the scene in the menu. Otherwise the 3.2 second wait lets the intro
		// run out, since at 1 second the game panel is not yet shown.
		if (button != null)
			Do("click " + button, "wait 3.2");
	}

	/// <summary>
	/// Runs the commands in order and joins their replies.
	/// </summary>
	string Do(params string[] lines) { return string.Concat(lines.Select(l => host.Do(l))); }
	/// <summary>
	/// Uses activeInHierarchy, so an active object under a hidden parent counts as not shown.
	/// </summary>
	bool Shown(string name) { return Engine.objects.Find(o => o.name == name).activeInHierarchy; }
	string Label(string name) { return Engine.objects.Find(o => o.name == name).GetComponent<UILabel>().text; }
	Rigidbody BallBody { get { return host.Scene.Ball.GetComponent<Rigidbody>(); } }
	ScoreCounter Counter { get { return host.Scene.Game.GetComponent<ScoreCounter>(); } }

	// Runs frames until the condition holds, for 30 game seconds at most.
	void Until(Func<bool> done)
	{
		// 1500 frames is the 30 second limit, so each frame is 0.02 s.
		for (int i = 0; i < 1500 && !done(); i++)
			Engine.Frame(Host.FRAME);
		// Checks again, so a timeout fails the test instead of returning quietly.
		Assert.True(done());
	}

	// Throws from dx pixels aside and waits until play has moved on.
	void Throw(int dx = 0)
	{
		// Taken before the throw, so any later change shows that the throw was resolved.
		int round = Stats.round, throws = Stats.throws, player = Stats.currPlayer;
		// The sideways drag aims the ball, and the 100 pixel upward drag throws it.
		Do("wait 0.1", "drag " + dx + " 0", "drag 0 100");
		// The scoreboard case covers the last round, where the game ends instead of the counters
		// moving on.
		Until(() => Stats.round != round || Stats.throws != throws || Stats.currPlayer != player || Shown("ScoreboardPanel"));
	}

	[Fact]
	public void QuickGameStartsAfterTheIntroThatATapShortens()
	{
		Start(null);
		Do("click QuickGame", "wait 1");
		Assert.False(Shown("GamePanel"));
		// The tap cuts the intro short: 1.4 seconds in all, against the 3.2 that Start waits.
		Do("tap", "wait 0.4");
		Assert.True(Shown("HUD1") && Shown("BallControls"));
		Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { Stats.gameMode, Stats.players, Stats.round, Stats.throws, Stats.score[0] });
		Assert.Equal("0", Label("Score1"));
		Assert.Equal(new Vector3(0, 0, 1), host.Scene.Ball.transform.position);
	}

	[Fact]
	public void SmallSwipeSlidesWithinTheLaneAndLongSwipeThrowsOnce()
	{
		Start();
		Do("drag 30 0");
		// 30 pixels moves the ball 0.3 across, and the next 100 pixels stop at 0.4, the lane edge.
		Assert.Equal(0.3f, host.Scene.Ball.transform.position.x, 3);
		Do("drag 100 0");
		Assert.Equal(0.4f, host.Scene.Ball.transform.position.x, 3);
		Assert.Contains("OnThrowStart", CaptureLog(() => Do("drag 0 100")));
		Assert.False(BallBody.isKinematic);
		Assert.Equal(10, BallBody.velocity.z, 3);
		// A second swipe while the ball rolls neither starts a throw nor changes the speed.
		Assert.DoesNotContain("OnThrowStart", CaptureLog(() => Do("drag -30 100")));
		Assert.Equal(10, BallBody.velocity.z, 3);
	}

	[Fact]
	public void SpinFollowsTiltPastTheDeadZoneNeverFlipsAndIsClamped()
	{
		Start();
		UISlider indicator = host.Scene.Ball.GetComponent<BallSpin>().Indicator;
		Do("tilt 0.1", "drag 0 100");
		Assert.True(indicator.gameObject.activeSelf);
		Do("tilt 0.2");
		// Tilt 0.2 gives 0.5 and tilt 0.5 gives 0.75.
		Assert.Equal(0.5f, indicator.sliderValue, 3);
		Do("tilt 0.5");
		Assert.Equal(0.75f, indicator.sliderValue, 3);
		Do("tilt 0.3", "tilt -1");
		// Tilting back to 0.3 and then to -1 leaves 0.75, so spin neither drops nor flips.
		Assert.Equal(0.75f, indicator.sliderValue, 3);
		Do("tilt 2");
		// Tilt 2 is clamped to 1.
		Assert.Equal(1f, indicator.sliderValue, 3);
		Assert.True(host.Scene.Ball.transform.position.x > 0);
	}

	[Fact]
	public void CameraSwaysInMenuHoldsTheGameSpotAndFollowsTheBall()
	{
		Start(null);
		float y = host.Scene.MainCamera.transform.rotation.eulerAngles.y;
		Do("wait 1");
		Assert.NotEqual(y, host.Scene.MainCamera.transform.rotation.eulerAngles.y);
		Do("click QuickGame", "wait 3.2", "wait 1");
		// At 4.2 seconds the intro is over and the camera holds this spot.
		Assert.Equal(new Vector3(0, 1, -1.5f), host.Scene.MainCamera.transform.position);
		Do("drag 0 100", "wait 0.5");
		Assert.True(host.Scene.MainCamera.transform.position.z > 0);
	}

	[Fact]
	public void HitPinsGoDownHideTheirIconsAndStandAgainNextRound()
	{
		Start();
		Throw(40);
		// A throw 40 pixels aside leaves 4 pins standing, and their 4 icons stay visible.
		Assert.Equal(4, Pin.pinsLeft);
		PinsMap map = Engine.objects.Find(o => o.name == "PinsMap").GetComponent<PinsMap>();
		Assert.Equal(6, map.Pins.Count(p => !p.gameObject.activeSelf));
		Assert.Equal(4, map.Map.Count(icon => icon.activeSelf));
		Throw();
		// The second throw ends the round, so all ten pins and icons come back.
		Assert.Equal(10, Pin.pinsLeft);
		Assert.True(map.Pins.All(p => p.gameObject.activeSelf && !p.hit) && map.Map.All(icon => icon.activeSelf));
	}

	[Fact]
	public void CentreHitWithPinsStandingPlaysInSlowMotionUntilTheThrowEnds()
	{
		Start();
		Do("drag 0 100", "wait 1.6");
		// A straight throw keeps pins standing at the centre, giving time scale 0.3 and ball pitch
		// 0.8 until the throw ends.
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Equal("Great hit!", Label("ResultLabel"));
		Assert.Equal(0.8f, host.Scene.Ball.GetComponent<AudioSource>().pitch);
		Until(() => Time.timeScale == 1);
		Assert.Equal(1f, host.Scene.Ball.GetComponent<AudioSource>().pitch);
		Throw();
		// A 40 pixel throw does not start slow motion.
		Assert.DoesNotContain("OnSlowMotionStart", CaptureLog(() => Throw(40)));
	}

	[Fact]
	public void ThrowsScoreWithSpareAndStrikeBonus()
	{
		Start();
		Throw(40);
		// Worked frames: 6 pins, then a spare of 4 gives 10. The strike adds 10 plus the spare
		// bonus of 10, giving 30. The next 6 counts twice for the strike, giving 42.
		Assert.Equal(new[] { 6, 2, 1 }, new[] { Stats.score[0], Stats.throws, Stats.round });
		Assert.Contains("OnSpare", CaptureLog(() => Throw()));
		Assert.Equal(new[] { 10, 1, 2 }, new[] { Stats.score[0], Stats.throws, Stats.round });
		Assert.Contains("OnStrike", CaptureLog(() => Throw()));
		Assert.Equal(30, Stats.score[0]);
		Assert.True(Counter.spare[0] || Counter.strike[0]);
		Throw(40);
		Assert.Equal(42, Stats.score[0]);
		Assert.False(Counter.spare[0] || Counter.strike[0]);
		Assert.Equal("42", Label("Score1"));
	}

	[Fact]
	public void LastRoundEndsInResultsThatListEveryTiedBestPlayer()
	{
		Start();
		// Jumping to round 10 makes this throw the last.
		Stats.round = 10;
		Throw();
		Assert.True(Shown("ScoreboardPanel") && !Shown("HUD1"));
		Assert.Equal("Score: 10", Label("ResultLabel"));
		Start("Multiplayer");
		Stats.round = 10;
		Stats.currPlayer = 2;
		Stats.score = new[] { 20, 20 };
		Pin.pinsLeft = 0;
		// Calls Next directly on a finished last turn to force the results; the 20 to 20 tie lists
		// both players.
		Counter.Next();
		Assert.Equal("Player 1\nPlayer 2\nBest score: 20\n", Label("ResultLabel"));
	}

	[Fact]
	public void HighScoresKeepTheirOrderTenAtMostAndSurviveARestart()
	{
		Start();
		Throw();
		// Quits after one strike, which stores a score of 10 under the name Player.
		Do("key Escape", "click Quit");
		for (int i = 1; i <= 10; i++)
			HighScores.Set("P" + i, i * 3);
		Start(null, true, true);
		// Eleven scores, 3 to 30 and the 10, are cut to the ten best, so 3 drops out and the 10
		// sits at index 7.
		Assert.Equal(new[] { 30, 27, 24, 21, 18, 15, 12, 10, 9, 6 }, HighScores.Scores);
		Assert.Equal("Player", HighScores.Names[7]);
	}

	[Fact]
	public void CareerRivalsThrowTheTournamentIsSavedResumedAndResultsMoveDifficulty()
	{
		Start("Career");
		Throw();
		// Waits until the rivals have thrown and round 2 begins with player 1 in control.
		Until(() => Stats.currPlayer == 1 && Stats.round == 2 && Shown("BallControls"));
		Assert.Equal(1, PlayerPrefs.GetInt("savedTournament"));
		Assert.Equal(10, PlayerPrefs.GetInt("savedScore0"));
		Start("Career", true, true);
		Assert.Equal(new[] { 10, 2 }, new[] { Stats.score[0], Stats.round });

		CareerNGUI.level = 1;
		Stats.round = 10;
		Stats.currPlayer = 3;
		Stats.score = new[] { 30, 30, 10 };
		Pin.pinsLeft = 0;
		Counter.Next();
		// Tying the best rival at level 1 unlocks content, sets difficulty to 0.2 and clears the
		// saved tournament.
		Assert.Contains("New content unlocked: Red ball", Label("ResultLabel"));
		Assert.Equal(0.2f, AI.difficulty, 3);
		// The -1 default comes back only when the key is gone.
		Assert.Equal(-1, PlayerPrefs.GetInt("savedTournament", -1));
		Do("click BackToMenu", "click Career", "wait 3.2");
		Stats.round = 10;
		Stats.currPlayer = 3;
		Stats.score = new[] { 0, 30, 10 };
		Pin.pinsLeft = 0;
		Counter.Next();
		// A loss at the next level brings difficulty from 0.2 down to -0.1.
		Assert.Equal(-0.1f, AI.difficulty, 3);
		Assert.Equal(2, CareerNGUI.level);
	}

	[Fact]
	public void MultiplayerAnnouncesEachTurnAndChecksEveryPlayersBall()
	{
		Start("Multiplayer");
		Assert.Equal(new[] { "Player 1", "Player 2" }, Stats.names);
		Throw();
		Assert.Equal("Player 2", Label("ResultLabel"));
		// A swipe angled 100 pixels aside brings up the skip button.
		Do("drag 100 100", "wait 0.5");
		Assert.True(Shown("SkipButtonPanel"));
	}

	[Fact]
	public void SkipMovesPlayOnAndDropsThePendingCount()
	{
		Start();
		Do("drag 100 100", "wait 0.5", "click SkipButton");
		// Skipping moves straight to the second throw.
		Assert.Equal(2, Stats.throws);
		Do("wait 5");
		// Five more seconds change nothing, so the pending pin count was dropped.
		Assert.Equal(0, Stats.score[0]);
		Start("Career");
		Throw();
		Until(() => Shown("SkipButtonPanel"));
		Do("click SkipButton");
		// In career, skipping a rival's ball moves on to the next rival and still scores 2 to 10
		// pins for it.
		Assert.Equal(3, Stats.currPlayer);
		Assert.InRange(Stats.score[1], 2, 10);
	}

	[Fact]
	public void PauseStopsTheGameResumeBringsItBackQuitEndsIt()
	{
		Start();
		Do("key Escape");
		Assert.True(Shown("PauseMenu") && !Shown("GamePanel"));
		// Pausing freezes time completely.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("OnResume", CaptureLog(() => Do("click Resume")));
		Assert.True(!Shown("PauseMenu") && Shown("BallControls") && Time.timeScale == 1);
		// Going to the background opens the same pause menu.
		Do("background");
		Assert.True(Shown("PauseMenu"));
		Assert.Contains("OnGameEnd", CaptureLog(() => Do("click Quit")));
		Assert.True(Shown("Menu") && !Shown("GamePanel") && Time.timeScale == 1);
	}

	[Fact]
	public void TutorialRunsOnTheFirstGameFreezesTheBallAndCanBeReplayed()
	{
		Start("QuickGame", false);
		Assert.True(Shown("Step1Panel") && !Shown("GamePanel"));
		Do("click Ok1", "click Ok2", "click Ok2b");
		Assert.True(Shown("GamePanel"));
		// At 0.3 seconds the ball is between 2 and 6 along the lane, where step 3 holds it.
		Do("drag 0 100", "wait 0.3");
		float z = host.Scene.Ball.transform.position.z;
		Assert.True(Shown("Step3Panel") && z > 2 && z < 6);
		Do("wait 1");
		Assert.Equal(z, host.Scene.Ball.transform.position.z);
		Do("click Ok3", "wait 0.3");
		// After Ok3 the ball rolls on at least 2 more.
		Assert.True(host.Scene.Ball.transform.position.z > z + 2);
		Assert.Equal(3, PlayerPrefs.GetInt("tutorial"));
		// The tutorial button makes the next game show the tutorial again.
		Do("key Escape", "click Quit", "click TutorialButton", "click QuickGame", "wait 3.2");
		Assert.True(Shown("Step1Panel"));
	}

	[Fact]
	public void BallsViewPlaysTheCameraClipBothWays()
	{
		Start();
		Assert.True(Shown("BallsButtonPanel"));
		Do("click BallsButton");
		Animation clips = host.Scene.MainCamera.GetComponent<Animation>();
		Assert.True(clips.IsPlaying("camera_toballs") && !Shown("BallControls"));
		Do("wait 1", "click PlayFromBalls");
		// Returning plays the same clip backwards at speed -1.
		Assert.True(clips.IsPlaying("camera_toballs") && clips["camera_toballs"].speed == -1 && Shown("BallControls"));
		Do("wait 1.1");
		Assert.False(CameraFollow.inAnim);
		Do("drag 0 100", "wait 0.5");
		Assert.False(Shown("BallsButtonPanel"));
	}

	[Fact]
	public void ViewportCameraFollowsItsCorners()
	{
		Start(null);
		Do("wait 0.1");
		Camera map = host.Scene.MapCamera.GetComponent<Camera>();
		// The map viewport spans the screen points of two world corners, as fractions of an 800 by
		// 600 screen.
		Vector3 tl = Camera.main.WorldToScreenPoint(new Vector3(-1, 4, 5)), br = Camera.main.WorldToScreenPoint(new Vector3(1, 2, 5));
		Assert.Equal(new Rect(tl.x / 800, br.y / 600, (br.x - tl.x) / 800, (tl.y - br.y) / 600), map.rect);
		Assert.Equal(map.rect.height, map.orthographicSize);
	}

	[Fact]
	public void BounceObjectWandersWithinMaxPos()
	{
		Start(null);
		Transform bounce = host.Scene.Bounce.transform;
		Vector3 start = bounce.localPosition, far = Vector3.zero;
		// For 500 frames the object stays within 0.5 in x and 0.2 in y, and z never changes.
		for (int i = 0; i < 500; i++) {
			Engine.Frame(Host.FRAME);
			Vector3 d = bounce.localPosition - start;
			Assert.True(Math.Abs(d.x) <= 0.5f && Math.Abs(d.y) <= 0.2f && d.z == 0);
			far.x = Math.Max(far.x, Math.Abs(d.x));
		}
		// Reaching past 0.3 in x shows that it really moves.
		Assert.True(far.x > 0.3f);
	}

	/// <summary>
	/// Redirects Console.Out only while the action runs.
	/// </summary>
	static string CaptureLog(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			// Restored in finally, so a failing action cannot leave later tests writing into this
			// buffer.
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
