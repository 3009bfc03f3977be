/*
 * Turns device tilt into sideways spin on the rolling ball for human players. At throw start it
 * records the current tilt as the zero point and shows the indicator, except for computer players
 * in mode 2. On each physics step of a roll, tilt beyond a 0.15 dead zone can only push spin
 * further from zero in its current direction. Spin is clamped to ±0.5 and applied as a constant
 * sideways force.
 */
using UnityEngine;

public class BallSpin : MonoBehaviour {
	public float sensitivity;
	public UISlider Indicator;

	private float spin;
	private Vector3 force;
	private float zero;
	
	// Use this for initialization
	void Awake () {
		GameEvents.ThrowStart += new GameEvents.EventHandler( SetZero );
		GameEvents.ThrowEnd += new GameEvents.EventHandler( HideIndicator );
		GameEvents.GameEnd += new GameEvents.EventHandler( HideIndicator );
		GameEvents.GameStart += new GameEvents.EventHandler( HideIndicator );
		force = Vector3.zero;
	}
	
	void SetZero () {
		zero = Input.acceleration.x;
		force = Vector3.zero;
		spin = 0;
		
		// Players above 1 in mode 2 are the computer, so they get no indicator.
		if (Stats.gameMode != 2 || Stats.currPlayer <= 1) {
			NGUITools.SetActive(Indicator.gameObject, true);
		}
	}
	
	void HideIndicator () {
		NGUITools.SetActive(Indicator.gameObject, false);
	}
	
	void FixedUpdate () {
		if (rigidbody.isKinematic == false && Tutorial.freeze == false) {
			if (Stats.gameMode != 2 || Stats.currPlayer <= 1) {
				// Spin only grows in magnitude. With zero 0.1 and tilt 0.5, spin becomes 0.25.
				// Tilting back to 0.3 leaves it at 0.25, and once spin is positive, tilting the
				// other way does nothing.
				if (Input.acceleration.x - zero > 0.15f && Input.acceleration.x - zero - 0.15f > spin && spin >= 0.0f) {
					spin = Input.acceleration.x - zero - 0.15f;
				}
				else if (Input.acceleration.x - zero < -0.15f && Input.acceleration.x - zero + 0.15f < spin && spin <= 0.0f) {
					spin = Input.acceleration.x - zero + 0.15f;
				}
	
				if (spin > 0.5f) {
					spin = 0.5f;
				}
				else if (spin < -0.5f) {
					spin = -0.5f;
				}
				
				force.x = spin;
				constantForce.force = force * sensitivity;
				// Maps spin from -0.5..0.5 onto the slider's 0..1.
				Indicator.sliderValue = spin + 0.5f;
			}
		}
		else if (rigidbody.isKinematic) {
			// Clears spin while the ball is parked. The constant force is not touched here.
			force.x = spin = 0;
		}
	}
}
