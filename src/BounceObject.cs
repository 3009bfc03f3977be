/*
 * Wobbles an object around its starting local position. Each axis moves on its own, at a random
 * speed between minSpeed and maxSpeed drawn anew each frame, and reverses when its offset passes
 * ±maxPos.
 */
using UnityEngine;

public class BounceObject : MonoBehaviour {
	public Vector3 maxPos;
	public Vector3 minSpeed;
	public Vector3 maxSpeed;
	private Vector3 startPos;
	private Vector3 currPos;
	/// <summary>
	/// Every axis starts moving in the positive direction.
	/// </summary>
	private Vector3 dir = Vector3.one;
	
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		currPos.x += dir.x * Random.Range(minSpeed.x, maxSpeed.x) * Time.deltaTime;
		if (dir.x > 0.0f && currPos.x > maxPos.x) {
			dir.x = -1.0f;
			// Clamps to the bound as it reverses, so the offset stays within -maxPos..maxPos. For
			// example, with maxPos.x at 1, an offset of 1.03 becomes 1 and starts moving negative.
			currPos.x = maxPos.x;
		} else if (dir.x < 0.0f && currPos.x < -maxPos.x) {
			dir.x = 1.0f;
			currPos.x = -maxPos.x;
		}
		
		currPos.y += dir.y * Random.Range(minSpeed.y, maxSpeed.y) * Time.deltaTime;
		if (dir.y > 0.0f && currPos.y > maxPos.y) {
			dir.y = -1.0f;
			currPos.y = maxPos.y;
		} else if (dir.y < 0.0f && currPos.y < -maxPos.y) {
			dir.y = 1.0f;
			currPos.y = -maxPos.y;
		}
		
		currPos.z += dir.z * Random.Range(minSpeed.z, maxSpeed.z) * Time.deltaTime;
		if (dir.z > 0.0f && currPos.z > maxPos.z) {
			dir.z = -1.0f;
			currPos.z = maxPos.z;
		} else if (dir.z < 0.0f && currPos.z < -maxPos.z) {
			dir.z = 1.0f;
			currPos.z = -maxPos.z;
		}
		
		// The offset is added to the local start position, so the parent still carries the object.
		transform.localPosition = startPos + currPos;
	}
}
