/*
 * Dresses an opponent rider in one of five outfits, giving the normal and ragdoll body and helmet
 * the same material so the rider looks the same after a crash. With RandomTexture on, Start picks
 * an outfit at random and then enables the parent's OpponentVehicleDestructionManager.
 */
using UnityEngine;

public class OpponentRiderTextureController : MonoBehaviour {

	/// <summary>
	/// Both arrays need at least five materials, in the order Red, Black, BlackRed, Yellow, White
	/// that ApplyTexture uses.
	/// </summary>
	public Material[] mBodyMaterials;
	public Material[] mHelmetMaterials;
	public SkinnedMeshRenderer mBody;
	public SkinnedMeshRenderer mRagdollBody;
	public MeshRenderer mHelmet;
	public MeshRenderer mRagdollHelmet;

	[HideInInspector]
	public string[] RiderTextureStrings = new string[] {"Red", "Black", "BlackRed", "Yellow", "White"};

	public bool RandomTexture = true;

	// Use this for initialization
	void Start () {
		if(RandomTexture) {
			// The int overload of Random.Range excludes the max, so every outfit can be chosen.
			int rand = UnityEngine.Random.Range(0, RiderTextureStrings.Length);
			ApplyTexture(RiderTextureStrings[rand]);

			transform.parent.GetComponent<OpponentVehicleDestructionManager>().enabled = true;
		}
	}

	public void ApplyTexture(string str) {
		// An unknown name matches no case and leaves every material as it was.
		switch(str) {
			case "Red":
			mRagdollBody.material = mBody.material = mBodyMaterials[0];
			mRagdollHelmet.material = mHelmet.material = mHelmetMaterials[0];
			break;

			case "Black":
			mRagdollBody.material = mBody.material = mBodyMaterials[1];
			mRagdollHelmet.material = mHelmet.material = mHelmetMaterials[1];
			break;

			case "BlackRed":
			mRagdollBody.material = mBody.material = mBodyMaterials[2];
			mRagdollHelmet.material = mHelmet.material = mHelmetMaterials[2];
			break;

			case "Yellow":
			mRagdollBody.material = mBody.material = mBodyMaterials[3];
			mRagdollHelmet.material = mHelmet.material = mHelmetMaterials[3];
			break;

			case "White":
			mRagdollBody.material = mBody.material = mBodyMaterials[4];
			mRagdollHelmet.material = mHelmet.material = mHelmetMaterials[4];
			break;
		}
	}
}
