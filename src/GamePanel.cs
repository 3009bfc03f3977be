/*
 * Shows the balls button only while the camera sits at the game position; pressing it marks the
 * camera as animating, plays its move to the balls and hides the ball controls.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour
{
	public GameObject BallControlsPanel;
	public CameraAnims CameraAnimScript;
	public GameObject BallsButtonPanel;
	public Transform GameCameraPosition;

	void BallsButton() {
		CameraFollow.inAnim=true;
		CameraAnimScript.PlayToBalls();
		NGUITools.SetActive(BallControlsPanel, false);
	}
	void Update ()
	{
		if (CameraAnimScript.transform.position == GameCameraPosition.position) {
						BallsButtonPanel.SetActive (true);
			} else {
			BallsButtonPanel.SetActive (false);
		}
	}
}
