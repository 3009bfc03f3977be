/*
 * Mirrors pin state on a map: between PinHit and CountScore, each frame hides the map entry of
 * every hit pin, and GameStart or NextRound shows them all again. Map must match the indexes of
 * Pins.
 */
using UnityEngine;

public class PinsMap : MonoBehaviour
{
	public Pin[] Pins;
	public GameObject[] Map;

	bool update;

	void Awake()
	{
		update = false;
		GameEvents.NextRound += Reset;
		GameEvents.GameStart += Reset;
		GameEvents.PinHit += StartUpdate;
		GameEvents.CountScore += EndUpdate;
	}
	void StartUpdate()
	{
		update = true;
	}
	void EndUpdate()
	{
		update = false;
	}
	
	void Update ()
	{
		if(update)
		for(int i=0; i<Pins.Length; i++)
		{
			if(Pins[i].hit)
			{
				Map[i].SetActive(false);
			}
		}
	}

	void Reset()
	{
		for(int i=0; i<Pins.Length; i++)
		{
			Map[i].SetActive(true);
		}
	}
}
