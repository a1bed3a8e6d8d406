/*
 * Each frame it takes the straight-line distance from where the object stood at Start, divides it
 * by 1000 into kilometres and passes it to TempData.
 */
using UnityEngine;

public class DistanceTracker : MonoBehaviour {

	private Vector3 LastPosition;
	private float RawDistance;
	private float Distance_inMeters;
	private float Distance_inKilometers;
	private float Unit = 1f;
	private float KiloUnit = 1000f;

	void Start () {
		LastPosition = transform.position;
	}
	
	void Update () {
		RawDistance = (transform.position - LastPosition).magnitude;
		Distance_inMeters = RawDistance / Unit;
		Distance_inKilometers = RawDistance / KiloUnit;
		TempData.Agent.SetDistance(Distance_inKilometers);
	}
}
