/*
 * Keeps the ball's spawn pose and returns the ball there, frozen, on every game, player, throw and
 * round event. Its rolling sound plays from throw start to throw end, at a lower pitch during slow
 * motion. When it hits a pin it reports the hit and nudges the pin forward. It can also start slow
 * motion once per reset, if the ball is near the lane center and more than six pins stand. After
 * Start, other code reaches its transform through the static obj.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
	public static Transform obj;

	private Vector3 position;
	private Quaternion rotation;
	private bool slowMotion;
	
	void Awake () {
		position = transform.position;
		rotation = transform.rotation;

		GameEvents.GameResults += new GameEvents.EventHandler( Results );
		GameEvents.GameStart += new GameEvents.EventHandler( Reset );
		GameEvents.GameEnd += new GameEvents.EventHandler( Reset );
		GameEvents.NextPlayer += new GameEvents.EventHandler( Reset );
		GameEvents.NextThrow += new GameEvents.EventHandler( Reset );
		GameEvents.NextRound += new GameEvents.EventHandler( Reset );
		
		GameEvents.ThrowStart += new GameEvents.EventHandler( PlaySound );
		GameEvents.ThrowEnd += new GameEvents.EventHandler( StopSound );
		GameEvents.SlowMotionStart += new GameEvents.EventHandler( SlowOn );
		GameEvents.SlowMotionEnd += new GameEvents.EventHandler( SlowOff );
	}
	
	void Start () {
		obj = transform;
	}

	void SlowOn () {
	 	audio.pitch = 0.8f;
	}
	
	void SlowOff () {
		audio.pitch = 1.0f;
	}

	void PlaySound () {
		audio.Play();
	}
	
	void StopSound () {
		audio.Stop();
	}

	public void Reset () {
		StopSound();
		// Re-arms the one-time slow-motion trigger for the next throw.
		slowMotion = true;
		
		constantForce.force = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	
		// While kinematic, physics leaves the ball in place. BallSpin and CameraFollow read this
		// flag to tell whether a roll is under way.
		rigidbody.isKinematic = true;
		
		transform.position = position;
		transform.rotation = rotation;
		// Sets the same pose a second time 0.01 seconds later through ResetPosition.
		Invoke( "ResetPosition", 0.01f );
		
	}
	
	void ResetPosition () {
		transform.position = position;
		transform.rotation = rotation;
	}
	
	void Results () {
		rigidbody.velocity = Vector3.zero;
		// Unlike Reset, leaves the ball where it stopped.
		constantForce.force = Vector3.zero;
		rigidbody.isKinematic = true;
	}
	
	void OnCollisionEnter ( Collision collision ) {
		if (collision.gameObject.tag == "Pin") {
			GameEvents.OnPinHit();
	    	collision.rigidbody.AddForce( Vector3.forward * 0.3f, ForceMode.Impulse );
			// Only a hit with the ball within 0.15 of x = 0 on either side can trigger slow
			// motion.
			if (transform.position.x < 0.15f && transform.position.x > -0.15f) {
				if (slowMotion) {
					if (Pin.pinsLeft > 6) {
						slowMotion = false;
						GameEvents.OnSlowMotionStart();
					}
				}
			}
		}
    }
}
