// Stand-in for NGUI, which can't be had here: only what the game's scripts call.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color effectColor;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}
