/*
 * Spins the object about its local up axis at mSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class MotorbikeRotation : MonoBehaviour
{
    public int mSpeed;

	void Update ()
    {
        transform.Rotate(Vector3.up * mSpeed * Time.deltaTime);
	}
}
