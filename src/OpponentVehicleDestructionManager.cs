/*
 * Crashes and later revives one opponent. Start clones the ragdoll and fractured-bike prefabs
 * under this object. DestroyVehicle swaps the live rider and bike for those clones, destroys the
 * clones after 1 s and schedules ResetRider for 10 s later. ResetRider runs Start again for fresh
 * clones, shows the rider and bike, and re-enables the two box colliders that the player's
 * collision code turned off.
 */
using UnityEngine;

public class OpponentVehicleDestructionManager : MonoBehaviour
{
	public static OpponentVehicleDestructionManager Agent;

	public GameObject RiderMesh;

	[HideInInspector]
	public GameObject RagdollMesh;
	public GameObject NormalBike;

	[HideInInspector]
	public GameObject FracturedBike;
	public GameObject RagdollPrefab;
	public GameObject FracturedBikePrefab;

	public AudioSource crashSound;

	void Awake() {
		Agent = this;
	}

	void Start() {
		RagdollMesh = Instantiate(RagdollPrefab);
		RagdollMesh.transform.parent = gameObject.transform;
		RagdollMesh.transform.position = RagdollPrefab.transform.position;

		FracturedBike = Instantiate(FracturedBikePrefab);
		FracturedBike.transform.parent = gameObject.transform;
		FracturedBike.transform.position = FracturedBikePrefab.transform.position;
		FracturedBike.transform.localScale = FracturedBikePrefab.transform.localScale;
	}

	public void DestroyVehicle() {
		RiderMesh.SetActive(false);
		RagdollMesh.SetActive(true);
		Destroy(RagdollMesh, 1.0f);

		NormalBike.SetActive(false);
		FracturedBike.SetActive(true);
		Destroy(FracturedBike, 1.0f);

		crashSound.GetComponent<AudioSource>().Play();

		Invoke("ResetRider", 10.0f);
	}

	void ResetRider() {
		Start();
		RiderMesh.SetActive(true);
		NormalBike.SetActive(true);

		GetComponents<BoxCollider>()[0].enabled = true;
		GetComponents<BoxCollider>()[1].enabled = true;
	}
}
