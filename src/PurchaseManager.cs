using UnityEngine;

/// <summary>
/// Sells the all-motorbikes product through the store; once it is paid every garage bike is
/// unlocked and the garage refreshed. An unpaid answer changes nothing.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    public static PurchaseManager Agent;

    public string AllMotorbikesProduct = "all_motorbikes";

    void Awake()
    {
        Agent = this;
    }

    public void BuyAllMotorbikes()
    {
        if (StoreBilling.Purchase(AllMotorbikesProduct))
        {
            for (int i = 0; i < GarageController.Agent.ShowcaseBikes.Length; i++)
            {
                GameData.SetBikeUnlockStatus(i);
            }

            GarageController.Agent.UpdateUI();
        }
    }
}
