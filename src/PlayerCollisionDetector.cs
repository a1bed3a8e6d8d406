/*
 * Turns the player's trigger and physics contacts into game events. Entering a segment or
 * traffic-group marker recycles that piece of road or traffic, and leaving an opponent or traffic
 * trigger counts a close call. Hitting a wall or traffic crashes the player and ends the game
 * after 1 s, while hitting an opponent knocks it out.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCollisionDetector : MonoBehaviour {

	private Queue<Collider> TempColliders = new Queue<Collider>();
	
	private void OnTriggerEnter(Collider mCollider) {
		if(mCollider.gameObject.name.Equals("SegmentCollider"))
        {
            // The number in the parent's name is passed on, so Segment3 pools segment 3; any other
            // parent name does nothing.
            switch(mCollider.transform.parent.gameObject.name)
            {
                case "Segment1":
					EnvironmentPoolingManager.Agent.PoolSegment(1);
				break;
				case "Segment2":
					EnvironmentPoolingManager.Agent.PoolSegment(2);
				break;
				case "Segment3":
					EnvironmentPoolingManager.Agent.PoolSegment(3);
				break;
				case "Segment4":
					EnvironmentPoolingManager.Agent.PoolSegment(4);
				break;
				case "Segment5":
					EnvironmentPoolingManager.Agent.PoolSegment(5);
				break;
				case "Segment6":
					EnvironmentPoolingManager.Agent.PoolSegment(6);
				break;
				case "Segment7":
					EnvironmentPoolingManager.Agent.PoolSegment(7);
				break;
            }
        }

		 if(mCollider.gameObject.name.Equals("TrafficCollider"))
        {
            switch(mCollider.transform.parent.gameObject.name)
            {
                case "Group1":
                    TrafficPoolingManager.Agent.PoolTrafficGroup(1);
                break;
				case "Group2":
                    TrafficPoolingManager.Agent.PoolTrafficGroup(2);
                break;
				case "Group3":
                    TrafficPoolingManager.Agent.PoolTrafficGroup(3);
                break;
            }
        }
	}

	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag.Equals("Opponent") || other.gameObject.tag.Equals("Traffic")) {
			// Each collider is queued, so one passed within the 5 s of another is re-enabled too.
			TempColliders.Enqueue(other);
			// Disabling the collider stops this vehicle from counting another close call until
			// ReEnableCollider runs.
			other.enabled = false;
			Invoke("ReEnableCollider", 5.0f);
			TempData.Agent.AddCloseCallsCount();
			AudioManager.Agent.CloseCallSound.Play();
		}
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag.Equals("Wall") || collision.gameObject.tag.Equals("Traffic")) {
			VehicleDestructionManager.Agent.DestroyVehicle(
				GetComponent<BikeAttributes>().Rider, 
				GetComponent<BikeAttributes>().RiderRagdoll, 
				GetComponent<BikeAttributes>().PlayerBike, 
				GetComponent<BikeAttributes>().PlayerFracturedBike, 
				GetComponent<BikeAttributes>().PlayerBikeCollider,
				gameObject);
				// GameOver runs 1 s after the crash and calls GameManager.Agent.GameFinished(0).
				Invoke("GameOver", 1.0f);
		}
		if(collision.gameObject.tag.Equals("Opponent")) {
			collision.gameObject.GetComponent<OpponentVehicleDestructionManager>().DestroyVehicle();
			// Both box colliders are turned off so the wrecked opponent cannot be hit again; its
			// ResetRider turns them back on after 10 s.
			collision.gameObject.GetComponents<BoxCollider>()[0].enabled = false;
			collision.gameObject.GetComponents<BoxCollider>()[1].enabled = false;
			TempData.Agent.AddKnockoutsCount();
		}
	}

	void ReEnableCollider() {
		// Every Invoke uses the same 5 s delay, so the calls run in queue order and each one
		// dequeues the collider enqueued 5 s earlier.
		TempColliders.Dequeue().enabled = true;
	}

	void GameOver() {
		GameManager.Agent.GameFinished(0);
	}
}
