// Plays Unity's part: builds in code the scene that Unity would load, with the inspector values
// that the scripts need, then loads it. The lane runs along z: the ball waits at z 1, the pins
// stand in a triangle from z 16 and the lane ends at z 18.
using System.Collections.Generic;
using UnityEngine;

public class Scene
{
	/// <summary>
	/// Objects that Host reads or sends messages to after the scene is built.
	/// </summary>
	public GameObject Game, Ball, MainCamera, GamePanel, BallControls, Tutorial, MapCamera, Bounce;
	public List<GameObject> Panels = new List<GameObject>();
	// A button: the object that shows it, the object its message goes to, and an object it shows.
	public Dictionary<string, GameObject[]> Buttons = new Dictionary<string, GameObject[]>();

	/// <summary>
	/// Engine.loaded is false while the scene is built, so SetActive here wakes nothing;
	/// Engine.Load at the end does that.
	/// </summary>
	static GameObject Go(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		go.SetActive(active);
		return go;
	}
	/// <summary>
	/// Every panel goes into Panels, which Show lists by name while it is active; panels start
	/// hidden unless the caller says otherwise.
	/// </summary>
	GameObject Panel(string name, GameObject parent, bool active = false)
	{
		GameObject go = Go(name, parent, active);
		Panels.Add(go);
		return go;
	}
	/// <summary>
	/// Labels start hidden and are not panels, so Show prints a label only after a script activates
	/// it.
	/// </summary>
	static UILabel Label(string name, GameObject parent)
	{
		return Go(name, parent, false).AddComponent<UILabel>();
	}

	public Scene()
	{
		// Clears objects, pending Invoke calls and game time, so each new Scene starts from
		// nothing.
		Engine.New();
		Game = Go("Game", null);
		Game.AddComponent<GameEvents>();
		Game.AddComponent<Stats>();
		AI ai = Game.AddComponent<AI>();
		Game.AddComponent<HighScores>();
		ScoreCounter scoreCounter = Game.AddComponent<ScoreCounter>();
		MenuNGUI menu = Game.AddComponent<MenuNGUI>();
		CareerNGUI career = Game.AddComponent<CareerNGUI>();

		Ball = Go("Ball", null);
		Ball.transform.position = new Vector3(0, 0, 1);
		Rigidbody body = Ball.AddComponent<Rigidbody>();
		body.mass = 7;
		// Kinematic until thrown: only non-kinematic bodies are moved by the physics step, and
		// Show marks the ball as rolling once this is false.
		body.isKinematic = true;
		Ball.AddComponent<ConstantForce>();
		Ball.AddComponent<AudioSource>();
		Ball.AddComponent<SphereCollider>().radius = 0.11f;
		Ball.AddComponent<Ball>();
		BallSpin spin = Ball.AddComponent<BallSpin>();
		spin.sensitivity = 6;

		Pin[] pins = new Pin[10];
		// Row r holds r + 1 pins, centred on x 0 and 0.3 apart, with each row 0.26 further down
		// the lane. Pin 1 sits at (0, 0, 16), and pin 7, the first of row 3, sits at (-0.45, 0,
		// 16.78).
		for (int row = 0, i = 0; row < 4; row++)
			for (int k = 0; k <= row; k++, i++) {
				GameObject pin = Go("Pin" + (i + 1), null);
				pin.tag = "Pin";
				pin.transform.position = new Vector3((k - row / 2.0f) * 0.3f, 0, 16 + row * 0.26f);
				pin.AddComponent<Rigidbody>().mass = 1;
				// With radius 0.12, two pins touch only when closer than 0.24. Neighbours in the
				// triangle are about 0.30 apart (0.15 across and 0.26 along), so the pins stand
				// without touching.
				pin.AddComponent<SphereCollider>().radius = 0.12f;
				pins[i] = pin.AddComponent<Pin>();
			}

		GameObject gameSpot = Go("GameCameraPosition", null), menuSpot = Go("MenuCameraPosition", null);
		gameSpot.transform.position = new Vector3(0, 1, -1.5f);
		gameSpot.transform.rotation = Quaternion.Euler(new Vector3(10, 0, 0));
		menuSpot.transform.position = new Vector3(0, 3, -4);

		// The MainCamera tag is what Camera.main looks for.
		MainCamera = Go("Main Camera", null);
		MainCamera.tag = "MainCamera";
		MainCamera.transform.position = menuSpot.transform.position;
		MainCamera.AddComponent<Camera>();
		Animation clips = MainCamera.AddComponent<Animation>();
		// Blank clips: camera_start lasts 3 s and then sends AfterStartAnim to the camera's
		// scripts, while camera_toballs lasts 1 s and sends nothing.
		clips.AddClip("camera_start", 3, "AfterStartAnim");
		clips.AddClip("camera_toballs", 1);
		CameraFollow follow = MainCamera.AddComponent<CameraFollow>();
		follow.Ball = Ball.transform;
		follow.maxPositionZ = 12;
		follow.speed = 1;
		follow.maxDescend = 0.5f;
		follow.GameCameraPosition = gameSpot.transform;
		follow.MenuCameraPosition = menuSpot.transform;
		CameraAnims anims = MainCamera.AddComponent<CameraAnims>();

		// The menu is the only panel that starts visible; every other panel waits for a script or
		// a button to show it.
		GameObject menuPanel = Panel("Menu", null, true);
		GameObject pauseMenu = Panel("PauseMenu", null);
		GameObject scoreboard = Panel("ScoreboardPanel", null);
		UILabel result = Label("ResultLabel", null);

		GamePanel = Panel("GamePanel", null);
		// Children of GamePanel start hidden as well, so showing GamePanel alone does not bring
		// them on screen.
		GameObject buttons = Panel("Buttons", GamePanel);
		GameObject ballsButton = Panel("BallsButtonPanel", buttons);
		GameObject skip = Panel("SkipButtonPanel", GamePanel);
		BallControls = Panel("BallControls", GamePanel);
		BallControls controls = BallControls.AddComponent<BallControls>();
		controls.Ball = Ball.transform;
		controls.sensitivity = new Vector2(0.01f, 0.01f);
		controls.throwForce = new Vector2(10, 10);
		controls.minX = -0.4f;
		controls.maxX = 0.4f;
		controls.minDeltaY = 0.3f;
		spin.Indicator = Go("SpinIndicator", GamePanel, false).AddComponent<UISlider>();
		GameObject hud = Panel("HUD1", GamePanel), names = Panel("NamesBG", GamePanel);
		GameObject map = Panel("PinsMap", GamePanel);
		PinsMap pinsMap = map.AddComponent<PinsMap>();
		pinsMap.Pins = pins;
		pinsMap.Map = new GameObject[10];
		// One icon per pin, built in the same order as the pins array.
		for (int i = 0; i < 10; i++)
			pinsMap.Map[i] = Go("Icon" + (i + 1), map);

		StatsNGUI stats = GamePanel.AddComponent<StatsNGUI>();
		stats.ScoreLabel = new UILabel[4];
		stats.NameLabel = new UILabel[4];
		for (int i = 0; i < 4; i++) {
			stats.NameLabel[i] = Label("Name" + (i + 1), names);
			stats.ScoreLabel[i] = Label("Score" + (i + 1), names);
		}
		stats.RoundLabel = Label("Round", hud);
		stats.ThrowsLabel = Label("Throw", hud);
		stats.ResultLabel = result;
		stats.PinsMap = map;
		stats.Buttons = buttons;
		stats.NamesBG = names;
		stats.BallControls = BallControls;
		stats.HUD1 = hud;
		stats.ScoreboardPanel = scoreboard;

		ButtonsNGUI buttonsScript = GamePanel.AddComponent<ButtonsNGUI>();
		buttonsScript.PauseMenu = pauseMenu;
		buttonsScript.GamePanel = GamePanel;
		buttonsScript.SkipButtonPanel = skip;
		buttonsScript.ScoreCounterScript = scoreCounter;
		GamePanel gamePanel = GamePanel.AddComponent<GamePanel>();
		gamePanel.BallControlsPanel = BallControls;
		gamePanel.CameraAnimScript = anims;
		gamePanel.BallsButtonPanel = ballsButton;
		gamePanel.GameCameraPosition = gameSpot.transform;
		anims.GamePanel = GamePanel;

		ai.BallControlsPanel = BallControls;
		ai.BallControlsScript = controls;
		menu.MenuPanel = menuPanel;
		menu.PauseMenu = pauseMenu;
		menu.GamePanel = GamePanel;
		menu.ScoreboardPanel = scoreboard;
		// Multiplayer builds its names from this count, so it starts a two-player game.
		menu.players = 2;
		career.Menu = menu;
		// Career puts these after the player's name, giving three names.
		career.Rivals = new string[] { "Bob", "Ann" };

		// Left active so its script wakes on Load, while its four step panels stay hidden.
		Tutorial = Go("Tutorial", null);
		Tutorial tutorial = Tutorial.AddComponent<Tutorial>();
		tutorial.Step1Panel = Panel("Step1Panel", Tutorial);
		tutorial.Step2Panel = Panel("Step2Panel", Tutorial);
		tutorial.Step2bPanel = Panel("Step2bPanel", Tutorial);
		tutorial.Step3Panel = Panel("Step3Panel", Tutorial);
		tutorial.GamePanel = GamePanel;
		tutorial.Ball = Ball.transform;
		menu.TutorialScript = tutorial;

		MapCamera = Go("MapCamera", null);
		MapCamera.AddComponent<Camera>();
		UIViewport viewport = MapCamera.AddComponent<UIViewport>();
		viewport.topLeft = Go("TopLeft", null).transform;
		viewport.topLeft.position = new Vector3(-1, 4, 5);
		viewport.bottomRight = Go("BottomRight", null).transform;
		viewport.bottomRight.position = new Vector3(1, 2, 5);

		Bounce = Go("Bounce", null);
		BounceObject bounce = Bounce.AddComponent<BounceObject>();
		bounce.maxPos = new Vector3(0.5f, 0.2f, 0);
		bounce.minSpeed = new Vector3(0.2f, 0.1f, 0);
		bounce.maxSpeed = new Vector3(1, 0.5f, 0);

		// The four menu buttons show on the menu panel and send their message to Game, where every
		// script with a method of that name receives it.
		foreach (string name in new string[] { "QuickGame", "Multiplayer", "Career", "TutorialButton" })
			Buttons[name] = new GameObject[] { menuPanel, Game, null };
		Buttons["Resume"] = new GameObject[] { pauseMenu, Game, null };
		Buttons["Quit"] = new GameObject[] { pauseMenu, Game, null };
		Buttons["BackToMenu"] = new GameObject[] { scoreboard, Game, null };
		Buttons["PauseButton"] = new GameObject[] { buttons, GamePanel, null };
		Buttons["SkipButton"] = new GameObject[] { skip, GamePanel, null };
		Buttons["BallsButton"] = new GameObject[] { ballsButton, GamePanel, null };
		// PlayFromBalls goes to the camera's scripts, and the host then shows BallControls itself.
		Buttons["PlayFromBalls"] = new GameObject[] { GamePanel, MainCamera, BallControls };
		Buttons["Ok1"] = new GameObject[] { tutorial.Step1Panel, Tutorial, null };
		Buttons["Ok2"] = new GameObject[] { tutorial.Step2Panel, Tutorial, null };
		Buttons["Ok2b"] = new GameObject[] { tutorial.Step2bPanel, Tutorial, null };
		Buttons["Ok3"] = new GameObject[] { tutorial.Step3Panel, Tutorial, null };

		// Comes last so that every Awake and OnEnable runs after all the fields above are set.
		Engine.Load();
	}
}
