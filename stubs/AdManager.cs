// Stand-in for the ad service: no ad is shown here; it prints that an interstitial was asked for.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager mInstance;

    void Awake()
    {
        mInstance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("ads: interstitial shown");
    }
}
