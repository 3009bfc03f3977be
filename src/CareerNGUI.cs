using UnityEngine;

public class CareerNGUI : MonoBehaviour
{
	public static int level;

	public MenuNGUI Menu;
	public string[] Rivals;

	void Awake()
	{
		level = PlayerPrefs.GetInt("careerLevel");
	}

	// Player 1 against the computer rivals; Stats.GameStart resumes a saved tournament.
	void Career()
	{
		string[] names = new string[Rivals.Length + 1];
		names[0] = Language.player;
		Rivals.CopyTo(names, 1);
		Menu.Play(2, names);
	}

	public static bool NextWin()
	{
		level++;
		PlayerPrefs.SetInt("careerLevel", level);
		return RewardAt(level) != null;
	}

	// Every second level unlocks the next ball while there are balls left.
	public static string RewardAt(int level)
	{
		if (level < 2 || level % 2 != 0 || level / 2 > Language.balls.Length)
			return null;
		return Language.balls[level / 2 - 1];
	}
}
