/*
 * Applies one of five named outfits to the player's body and helmet renderers by taking index 0 to
 * 4 from both material arrays; an unrecognised name leaves both materials unchanged.
 */
using UnityEngine;

public class RiderTextureController : MonoBehaviour {

	public Material[] mBodyMaterials;
	public Material[] mHelmetMaterials;
	public SkinnedMeshRenderer mBody;
	public MeshRenderer mHelmet;

	public void ApplyTexture(string str) {
		switch(str) {
			case "Red":
			mBody.material = mBodyMaterials[0];
			mHelmet.material = mHelmetMaterials[0];
			break;

			case "Black":
			mBody.material = mBodyMaterials[1];
			mHelmet.material = mHelmetMaterials[1];
			break;

			case "BlackRed":
			mBody.material = mBodyMaterials[2];
			mHelmet.material = mHelmetMaterials[2];
			break;

			case "Yellow":
			mBody.material = mBodyMaterials[3];
			mHelmet.material = mHelmetMaterials[3];
			break;

			case "White":
			mBody.material = mBodyMaterials[4];
			mHelmet.material = mHelmetMaterials[4];
			break;
		}
	}
}
