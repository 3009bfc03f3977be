/*
 * Drags a resting ball sideways or launches it: while its rigidbody is kinematic, each scaled drag
 * either slides it along x within minX..maxX or, past minDeltaY, releases it.
 */
using UnityEngine;

public class BallControls : MonoBehaviour
{
	public Transform Ball;

	public Vector2
	sensitivity,

	throwForce;

	public float
	maxX,
	minX,

	minDeltaY;

	Vector3 newPosition;

	public void Throw(Vector2 delta)
	{
		OnDrag(delta);
	}

	void OnDrag(Vector2 delta) {
		if(Ball.rigidbody.isKinematic)
		{
			delta.x*=sensitivity.x;
			delta.y*=sensitivity.y;
			if(delta.y > minDeltaY)
			{
				Ball.rigidbody.isKinematic=false;
				// A velocity change ignores mass, and the z speed is always throwForce.y.
				Ball.rigidbody.AddForce(delta.x * throwForce.x,0,throwForce.y,ForceMode.VelocityChange);
				GameEvents.OnThrowStart();
			}
			else
			{
				newPosition= Ball.position;
				newPosition.x=Mathf.Clamp(newPosition.x+delta.x,minX,maxX);
				Ball.position=newPosition;
			}
		}
	}
}
