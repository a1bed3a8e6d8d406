/*
 * Places traffic vehicles and leapfrogs traffic groups ahead of the player. Awake fills each
 * group's slots with vehicles taken at random from TrafficVehicles. Update drives TrafficObj
 * forward at 20 units per second unless StopMovement is set. PoolTrafficGroup runs as the player
 * passes a group marker and moves the previous group to the next z position.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficPoolingManager : MonoBehaviour {
	public static TrafficPoolingManager Agent;

	public GameObject TrafficObj;
	public GameObject[] TrafficGroups;
	public BoxCollider[] TrafficGroupsColliders;
	public List<GameObject> TrafficVehicles;

	[HideInInspector]
	public List<GameObject> Group1Vehicles;

	[HideInInspector]
	public List<GameObject> Group2Vehicles;

	[HideInInspector]
	public List<GameObject> Group3Vehicles;

	public bool StopMovement;

	private bool AvoidTrafficGroupCollision_Initially = true;

	public float CurrentTrafficLength = 1000.0f;

	void Awake() {
		Agent = this;
		InitializeTrafficGroups();
	}

	void InitializeTrafficGroups() {
		foreach(GameObject group in TrafficGroups) {
			foreach(Transform child in group.transform) {
				if(!child.name.Equals("TrafficCollider")) {
					// Each chosen vehicle is removed from the list, so no vehicle fills two slots.
					int RandVal = Random.Range(0, TrafficVehicles.Count - 1);
					GameObject tempTrafficVehicle = TrafficVehicles[RandVal];
					tempTrafficVehicle.transform.parent = child;
					tempTrafficVehicle.transform.localPosition = Vector3.zero;
					TrafficVehicles.RemoveAt(RandVal);

					if(group.transform.name.Equals("Group1")) {
						Group1Vehicles.Add(tempTrafficVehicle);
					}
					else if(group.transform.name.Equals("Group2")) {
						Group2Vehicles.Add(tempTrafficVehicle);
					}
					else if(group.transform.name.Equals("Group3")) {
						Group3Vehicles.Add(tempTrafficVehicle);
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!StopMovement) {
			TrafficObj.transform.Translate(Vector3.forward * 20 * Time.deltaTime);
		}
	}

	public void PoolTrafficGroup(int index) {
		for(int i = 0; i < TrafficGroupsColliders.Length; i++) {
			TrafficGroupsColliders[i].enabled = true;
		}

		// Only the group just reached keeps its marker off; all the others are live again.
		TrafficGroupsColliders[index - 1].enabled = false;

		// The first pass moves nothing, and later passes move the element before index, wrapping
		// around. With three groups, index 1 becomes 4 and moves TrafficGroups[2]; the first move
		// sets z to 1000 and the next sets it to 1300.
		if (AvoidTrafficGroupCollision_Initially) {
			AvoidTrafficGroupCollision_Initially = false;
		} else {
			if(index == 1)
				index = TrafficGroups.Length + 1;
			Vector3 temp = TrafficGroups[index - 2].transform.localPosition;
			temp.z = CurrentTrafficLength;
			TrafficGroups[index - 2].transform.localPosition = temp;
			CurrentTrafficLength = CurrentTrafficLength + 300.0f;
		}
	}
}
