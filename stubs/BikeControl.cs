// Replacement for the third-party motorbike controller that the ride scene used (not to be had
// here): a small working controller with the members the game calls.
using System;
using UnityEngine;

/// <summary>
/// Drives the player's bike while it has not crashed and its Rigidbody is not kinematic: the speed
/// rises toward a top speed and the bike moves forward by it, steering within maxSteerAngle from
/// the on-screen buttons (EnableButtons) or the device tilt.
/// </summary>
public class BikeControl : MonoBehaviour
{
    public bool EnableButtons;
    public bool crash;
    public BikeSetting bikeSetting;

    /// <summary>
    /// The current speed in km/h and steer angle in degrees.
    /// </summary>
    public float speed;
    public float steer;

    private float mTopSpeed = 220f;
    private float mAcceleration = 30f;
    private float mHighSpeed;

    void Update()
    {
        if (crash || GetComponent<Rigidbody>().isKinematic)
            return;

        float input = EnableButtons ? Input.GetAxis("Horizontal") : Input.acceleration.x;
        steer = Math.Clamp(input * bikeSetting.maxSteerAngle, -bikeSetting.maxSteerAngle, bikeSetting.maxSteerAngle);
        speed = Math.Min(speed + mAcceleration * Time.deltaTime, mTopSpeed);

        // km/h to metres per second, along the steered heading.
        float step = speed / 3.6f * Time.deltaTime;
        double heading = steer * Math.PI / 180;
        transform.position += new Vector3((float)Math.Sin(heading), 0, (float)Math.Cos(heading)) * step;
        transform.rotation = Quaternion.Euler(0, steer, 0);

        // Each new top speed is handed on to the ride's values.
        if (speed > mHighSpeed)
        {
            mHighSpeed = speed;
            TempData.Agent.SetHighSpeed(mHighSpeed);
        }
    }

    [System.Serializable]
    public class BikeSetting
    {
        public Transform MainBody;
        public float maxSteerAngle = 45f;
    }
}
