/*
 * Crashes the player's bike: it hides the rider and bike collider, detaches and shows the ragdoll,
 * swaps in the fractured bike, plays the crash sound, makes the root rigidbody kinematic and sets
 * BikeControl.crash; nothing here restores them.
 */
using UnityEngine;

public class VehicleDestructionManager : MonoBehaviour
{
	public static VehicleDestructionManager Agent;

	[Header("Sounds")]
	public AudioSource crashSound;

	void Awake() {
		Agent = this;
	}

    public void DestroyVehicle(GameObject Player, GameObject PlayerRagdoll, GameObject PlayerBike, GameObject FracturedBike, GameObject PlayerBikeCollider, GameObject PlayerBikeRoot)
    {
        Player.SetActive(false);
        PlayerBikeCollider.SetActive(false);

        PlayerRagdoll.transform.parent = null;
        PlayerRagdoll.SetActive(true);

        PlayerBike.SetActive(false);
        FracturedBike.SetActive(true);

        crashSound.GetComponent<AudioSource>().Play();

        PlayerBikeRoot.GetComponent<Rigidbody>().isKinematic = true;
        PlayerBikeRoot.GetComponent<BikeControl>().crash = true;

    }
}
