/*
 * When the bike starts, it spawns a rider and a matching ragdoll from GameManager's first prefab
 * entries and seats both on SitPointIK. It gives the rider this bike's hand and foot IK targets
 * and the chosen outfit texture, and makes the camera follow the rider. GameManager.Agent must
 * already be set; its Awake runs before GameManager's Start creates the bike.
 */
using UnityEngine;

public class BikeAttributes : MonoBehaviour {

	public GameObject PlayerBike;
	public GameObject PlayerBikeCollider;
	[HideInInspector]
	public GameObject PlayerFracturedBike;

	[HideInInspector]
	public GameObject Rider;
	[HideInInspector]
	public GameObject RiderRagdoll;
	public GameObject SitPointIK;
	public IKPointsClass IKPoints;
	public enum RiderTexture{Red,Black,BlackRed,Yellow,White};
	public RiderTexture TargetRiderTexture;

	void Start () {
		InstantiatePlayer();	
	}

	void InstantiatePlayer()
	{
		Rider = Instantiate(GameManager.Agent.mPlayerRiders[0]);
		Rider.transform.parent = SitPointIK.transform;
		Rider.transform.localPosition = Vector3.zero;
		Rider.GetComponent<RiderAnimScript>().IKPoints.rightHand = IKPoints.rightHand;
		Rider.GetComponent<RiderAnimScript>().IKPoints.leftHand = IKPoints.leftHand;
		Rider.GetComponent<RiderAnimScript>().IKPoints.rightFoot = IKPoints.rightFoot;
		Rider.GetComponent<RiderAnimScript>().IKPoints.leftFoot = IKPoints.leftFoot;

		// The enum name, such as "BlackRed", is the string passed to ApplyTexture.
		Rider.GetComponent<RiderTextureController>().ApplyTexture(TargetRiderTexture.ToString());

		GameManager.Agent.PlayerCamera.GetComponent<BikeCamera>().BikerMan = Rider.transform;

		RiderRagdoll = Instantiate(GameManager.Agent.mPlayerRidersRagdoll[0]);
		RiderRagdoll.transform.parent = SitPointIK.transform;
		RiderRagdoll.transform.localPosition = Vector3.zero;
		RiderRagdoll.GetComponent<RiderTextureController>().ApplyTexture(TargetRiderTexture.ToString());

		// Assigning transform.parent keeps the world scale, so local scale is reset to one to
		// match the seat's scale.
		Vector3 targetScale = Vector3.one;
		RiderRagdoll.transform.localScale = targetScale;
		Rider.transform.localScale = targetScale;
	}

	[System.Serializable]
	public class IKPointsClass
	{
		public Transform rightHand;
		public Transform leftHand;
		public Transform rightFoot;
		public Transform leftFoot;
	}
}
