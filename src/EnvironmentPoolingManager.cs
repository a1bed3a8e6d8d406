/*
 * Recycles road segments in a loop. PoolSegment takes a one-based segment number and enables every
 * collider except that segment's. It then moves the previous segment ahead to z =
 * UpcomingSegmentLength and advances that value. The first call only switches colliders.
 */
using UnityEngine;

public class EnvironmentPoolingManager : MonoBehaviour
{
    public static EnvironmentPoolingManager Agent;

    [Header("Environment Segments")]
    public GameObject[] mSegments;
    [Header("Environment Segments Length")]
    public float[] mSegmentLength;
    [Header("Environment Segments Collider")]
    public BoxCollider[] mSegmentCollider;

    [Space]
    public float UpcomingSegmentLength;
    public bool UniformLength;
    bool AvoidSegment1Length_Initially = true;

    private void Awake()
    {
        Agent = this;
    }

    public void PoolSegment(int index)
    {
        for (int i = 0; i < mSegmentCollider.Length; i++)
        {
            mSegmentCollider[i].enabled = true;
        }
        mSegmentCollider[index - 1].enabled = false;
        if (AvoidSegment1Length_Initially)
        {
            AvoidSegment1Length_Initially = false;
        }
        else
        {
            // With 3 segments, entering segment 1 sets index to 4, so segment [2] is the one
            // moved.
            if (index == 1)
                index = mSegments.Length + 1;

            Vector3 tempPosition = mSegments[index - 2].transform.position;
            tempPosition.z = UpcomingSegmentLength;
            mSegments[index - 2].transform.position = tempPosition;

            if (UniformLength)
            {
                UpcomingSegmentLength += 96f;
            }
            else
            {
                // A non-uniform step is one and a half segment lengths, e.g. a length of 64 adds
                // 96.
                UpcomingSegmentLength += (mSegmentLength[index - 2] + (mSegmentLength[index - 2] / 2));
            }
        }
    }
}
