/*
 * Plays the camera intro clip when the start-animation event fires, and lets one new touch skip to
 * 90% of the clip. AfterStartAnim shows the game panel and raises the game-start event.
 * PlayToBalls and PlayFromBalls run the same clip forward or in reverse. The reverse run clears
 * CameraFollow.inAnim once the clip's length has passed.
 */
using UnityEngine;

public class CameraAnims : MonoBehaviour {
	public GameObject GamePanel;

	void Awake () {
		GameEvents.GameStartAnim += new GameEvents.EventHandler( PlayCameraStart );
	}
	
	void PlayCameraStart () {
		animation.Play( "camera_start" );
	}
	
	void AfterStartAnim () {
		NGUITools.SetActive( GamePanel, true );
		GameEvents.OnGameStart();
	}
	
	public void PlayToBalls () {
		animation["camera_toballs"].speed = 1.0f;
		animation["camera_toballs"].time = 0.0f;
		animation.Play( "camera_toballs" );
	}
	
	public void PlayFromBalls () {
		animation["camera_toballs"].speed = -1.0f;
		// Reverse playback must start from the clip's end.
		animation["camera_toballs"].time = animation["camera_toballs"].length;
		animation.Play( "camera_toballs" );
		Invoke( "NotAnim", animation["camera_toballs"].length );
	}
	
	void NotAnim () {
		CameraFollow.inAnim = false;
	}
	
	void Update () {
		// The time check means the skip only moves forward and fires once.
		if (animation.IsPlaying( "camera_start" ) && Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began && animation["camera_start"].time < animation["camera_start"].length * 0.9f) {
			animation["camera_start"].time = animation["camera_start"].length * 0.9f;
		}
	}
}
