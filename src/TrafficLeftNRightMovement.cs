/*
 * Slides the object back and forth along x between -9.5 and 9.5 at 3 units per second, pausing 1 s
 * at each end; it starts by heading left.
 */
using UnityEngine;

public class TrafficLeftNRightMovement : MonoBehaviour {
	private bool MoveRight;
	private bool MoveLeft = true;
	private float LeftPosition = -9.5f;
	private float RightPosition = 9.5f;
	private float mSpeed = 3.0f;

	void Update() {
		if(MoveLeft) {
			transform.position = Vector3.MoveTowards(transform.position,
					new Vector3(LeftPosition,
						transform.position.y,
						transform.position.z),
					mSpeed * Time.deltaTime);
			// MoveTowards returns the target exactly once the object is within one step of it, so
			// this equality does become true.
			if(transform.position.x == LeftPosition) {
				MoveLeft = false;
				Invoke("DelayedMoveRight", 1.0f);
			}
		} else if(MoveRight) {
			transform.position = Vector3.MoveTowards(transform.position,
					new Vector3(RightPosition,
						transform.position.y,
						transform.position.z),
					mSpeed * Time.deltaTime);
			if(transform.position.x == RightPosition) {
				MoveRight = false;
				Invoke("DelayedMoveLeft", 1.0f);
			}
		}
	}

	void DelayedMoveRight() {
		MoveRight = true;
	}

	void DelayedMoveLeft() {
		MoveLeft = true;
	}
}
