/*
 * Each LateUpdate, fits this camera's viewport to the screen rectangle that two world-space corner
 * transforms span in a source camera, the main camera by default. It also scales the orthographic
 * size with that rectangle's height, in the editor as well.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft, bottomRight;
	public float fullSize = 1f;

	Camera mCam;
	
	void Start ()
	{
		mCam = camera;
		
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Normalized viewport coordinates start at the bottom-left, so y and height come from
			// the bottom-right corner.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// With fullSize 1, a rect half the screen tall gives orthographic size 0.5.
			float z = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != z) mCam.orthographicSize = z;
		}
	}
}
