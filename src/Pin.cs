using UnityEngine;

public class Pin : MonoBehaviour {
	private const int PINS = 10;

	public static int pinsLeft;
	public bool hit;

	private Vector3 position;
	private Quaternion rotation;

	void Awake () {
		position = transform.position;
		rotation = transform.rotation;

		GameEvents.GameStart += new GameEvents.EventHandler( Stand );
		GameEvents.NextRound += new GameEvents.EventHandler( Stand );
		GameEvents.NextThrow += new GameEvents.EventHandler( Clear );
	}

	void Update () {
		// A pin that has moved away from its spot is down; it is counted once.
		if (!hit && (transform.position - position).magnitude > 0.05f) {
			hit = true;
			pinsLeft--;
		}
	}

	// Every pin stands again on its spot.
	void Stand () {
		hit = false;
		pinsLeft = PINS;
		gameObject.SetActive( true );
		SetBack();
	}

	// Before the second throw the pins that are down leave the lane; the others are set back.
	void Clear () {
		if (hit) {
			gameObject.SetActive( false );
		}
		else {
			SetBack();
		}
	}

	void SetBack () {
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		transform.position = position;
		transform.rotation = rotation;
	}
}
