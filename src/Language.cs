public static class Language
{
	public static string
	bestScore = "Best score",
	newContentUnlocked = "New content unlocked",
	score = "Score",
	greatHit = "Great hit!",
	strike = "Strike!",
	spare = "Spare!",
	player = "Player";

	// Balls unlocked in career mode, in order.
	public static string[] balls = { "Red ball", "Blue ball", "Gold ball" };
}
