// Replacement for the third-party follow camera that the ride scene used (not to be had here).
using System;
using UnityEngine;

/// <summary>
/// Follows the target from behind and above and points at the rider.
/// </summary>
public class BikeCamera : MonoBehaviour
{
    public Transform target;
    public Transform BikerMan;

    private Vector3 mOffset = new Vector3(0, 2.5f, -6f);

    void LateUpdate()
    {
        transform.position = target.position + mOffset;

        Vector3 look = BikerMan.position - transform.position;
        double pitch = Math.Atan2(-look.y, Math.Sqrt(look.x * look.x + look.z * look.z));
        double yaw = Math.Atan2(look.x, look.z);
        transform.rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
    }
}
