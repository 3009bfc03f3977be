/*
 * Positions the main camera. In the menu it sways slowly about the vertical axis. While the ball
 * is kinematic it holds the game pose captured in Awake. During a roll it glides forward and down
 * the lane as the ball advances. The static inAnim flag suspends all of this while a camera
 * animation plays. It is set by the start-animation event and cleared at game start, at game end,
 * or by CameraAnims.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	private const float SPEED_MULTIPLIER = 0.01f;
	
	public Transform Ball;
	public float maxPositionZ;
	public float speed;
	public float maxDescend;
	public Transform GameCameraPosition, MenuCameraPosition;

	private Vector3 position;
	private Quaternion rotation;
	private Vector3 newPosition, newRotation;
	private float progress;
	private bool inMenu;
	private float direction;
	public static bool inAnim;
	
	void Awake () {
		speed *= SPEED_MULTIPLIER;
		position = GameCameraPosition.position;
		rotation = GameCameraPosition.rotation;
		inMenu = true;
		inAnim = false;
		// Starts at 2, so the first menu swing turns at twice the later rate.
		direction = 2.0f;
		
		GameEvents.GameEnd += new GameEvents.EventHandler( EndGame );
		GameEvents.GameStart += new GameEvents.EventHandler( StartGame );
		GameEvents.GameStartAnim += new GameEvents.EventHandler( StartGameAnim );
	}
	
	void StartGameAnim () {
		inAnim = true;
	}
	
	void StartGame () {
		inMenu = false;
		inAnim = false;
		transform.rotation = rotation;
	}
	
	void EndGame () {
		transform.position = MenuCameraPosition.position;
		transform.rotation = MenuCameraPosition.rotation;
		inMenu = true;
		inAnim = false;
	}

	void LateUpdate () {
		if (inAnim) return;
		
		if (inMenu) {
			// Yaw reads 0..360, so the sway reverses on entering 5–10 degrees going up. It turns
			// back again when it falls through the wrap into 10–355 going down, which keeps it
			// about ±5 degrees. The rate is direction degrees per second.
			if (transform.rotation.eulerAngles.y > 5.0f && transform.rotation.eulerAngles.y < 10.0f && direction > 0.0f) {
				direction = -1.0f;
			}
			
			if (transform.rotation.eulerAngles.y < 355.0f && transform.rotation.eulerAngles.y > 10.0f && direction < 0.0f) {
				direction = 1.0f;
			}
			
			transform.Rotate(Vector3.up, Time.deltaTime * direction);
		}
		else if (Ball.rigidbody.isKinematic) {
			transform.position = position;
			transform.rotation = rotation;
		}
		else if (transform.position.z < maxPositionZ) {
			// Maps ball depth onto 0..1. The ball at z 1.2 gives 0, and at maxPositionZ + 2.7
			// gives 1. Past 1 the camera freezes where it is.
			progress = (Ball.position.z - 1.2f) / (maxPositionZ + 1.5f);
			if (progress < 0.0f) progress = 0.0f;
			if (progress > 1.0f) return;
			// Tracks the ball sideways only when it is more than 0.75 off center, otherwise
			// centers.
			if (Ball.position.x > 0.75f || Ball.position.x < -0.75f) {
				newPosition.x = Mathf.Lerp(transform.position.x, Ball.position.x, Time.deltaTime * 2.0f);
			}
			else {
				newPosition.x = 0.0f;
			}
			newPosition.y = position.y - progress * maxDescend;

			
			newRotation.x = rotation.eulerAngles.x - progress * 8;
			newRotation.y = 0;
			newRotation.z = 0;
			transform.rotation = Quaternion.Euler(newRotation);
			
			// Ease-in-out on z. Both branches give half of maxPositionZ at progress 0.5, and the
			// second reaches all of maxPositionZ at 1. For example, progress 0.25 gives 0.125 of
			// maxPositionZ.
			if (progress <= 0.5f) {
				newPosition.z = position.z + Mathf.Pow(2.0f * progress, 2.0f) / 2.0f * maxPositionZ;
			}
			else {
				// Height and pitch above already used the unshifted progress.
				progress -= 0.5f;
				newPosition.z = position.z + (-0.5f * Mathf.Pow(2.0f * progress - 1.0f, 2.0f) + 1.0f) * maxPositionZ;
			}
	        transform.position = newPosition;
		}
	}
}
