// Plays Unity's part: runs the scene's frames on game time and takes typed commands, one a line,
// as the player's touches, swipes, tilts and button presses.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the one scene and moves its game time only through Do and Wait, which call Engine.Frame
/// with FRAME as unscaled seconds.
/// </summary>
public class Host
{
	public const float FRAME = 0.02f;
	public Scene Scene = new Scene();

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public void Wait(float seconds)
	{
		// Steps in whole frames: wait 0.05 runs 3 frames (t = 0, 0.02, 0.04) and so covers 0.06 s.
		for (float t = 0; t < seconds; t += FRAME)
			Engine.Frame(FRAME);
	}

	// Runs one command; what it prints comes back.
	public string Do(string line)
	{
		string[] word = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
			return "";
		try {
			switch (word[0]) {
			case "click":
				GameObject[] button;
				// Entries follow Scene.Buttons: [0] must be active in the hierarchy for the click
				// to count, [1] gets a message named after the button, and [2], if set, is shown
				// afterwards.
				if (!Scene.Buttons.TryGetValue(word[1], out button))
					return "no button " + word[1];
				if (!button[0].activeInHierarchy)
					return word[1] + " is not on screen";
				button[1].SendMessage(word[1]);
				if (button[2] != null)
					NGUITools.SetActive(button[2], true);
				break;
			case "drag":
				if (!Scene.BallControls.activeInHierarchy)
					return "the ball controls are not on screen";
				Scene.BallControls.SendMessage("OnDrag", new Vector2(Number(word[1]), Number(word[2])));
				break;
			case "tilt":
				// The tilt stays until the next tilt command, because Engine.Frame clears only
				// touches and keys.
				Input.acceleration = new Vector3(Number(word[1]), 0, 0);
				break;
			case "tap":
				Input.touches = new Touch[] { new Touch { phase = TouchPhase.Began } };
				break;
			case "key":
				// An unknown key name makes Enum.Parse throw ArgumentException, and the catch
				// below turns that into a bad command reply.
				Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
				break;
			case "background":
				Engine.Pause();
				break;
			case "wait":
				Wait(Number(word[1]));
				// Returns before the frame at the end of Do, so wait 0 runs no frame at all.
				return "";
			case "show":
				return Show();
			default:
				return "unknown command: " + word[0] + " (click NAME, drag DX DY, tilt X, tap, key NAME, background, wait SECONDS, show, quit)";
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			return "bad command: " + line;
		}
		// Input commands get one frame here, so scripts read the touch or key before that frame
		// clears it.
		Engine.Frame(FRAME);
		return "";
	}

	// What the screen shows.
	public string Show()
	{
		string text = "panels: " + string.Join(" ", Scene.Panels.Where(p => p.activeInHierarchy).Select(p => p.name)) + "\n";
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<UILabel>() != null))
			text += o.name + ": " + o.GetComponent<UILabel>().text.Replace("\n", " | ") + "\n";
		// Reads the slider through the ball's BallSpin, so the spin line appears only while its
		// indicator object is active.
		UISlider spin = Scene.Ball.GetComponent<BallSpin>().Indicator;
		if (spin.gameObject.activeInHierarchy)
			text += "spin: " + spin.sliderValue.ToString("F2", CultureInfo.InvariantCulture) + "\n";
		text += string.Format("round {0}, throw {1}, player {2}, pins standing {3}\n", Stats.round, Stats.throws, Stats.currPlayer, Pin.pinsLeft);
		text += "ball " + Scene.Ball.transform.position + (Scene.Ball.GetComponent<Rigidbody>().isKinematic ? "" : " rolling") + ", camera " + Scene.MainCamera.transform.position + "\n";
		text += "high scores:";
		for (int i = 0; i < HighScores.Scores.Count && i < 10; i++)
			text += " " + (i + 1) + ". " + HighScores.Names[i] + " " + HighScores.Scores[i];
		return text;
	}

	static void Main()
	{
		Host host = new Host();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string output = host.Do(line);
			if (output != "")
				Console.WriteLine(output);
		}
	}
}
