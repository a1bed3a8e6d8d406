/*
 * Writes the saved coin total into every listed Text with thousands separators ("n0", e.g. 12500
 * shows as 12,500), at start and whenever GameData sets coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCurrency : MonoBehaviour
{
    public static DisplayCurrency Agent;

    public Text[] mCoinsText;

    private void Awake()
    {
        Agent = this;
    }

    private void Start()
    {
        UpdateCurrency();
    }

    public void UpdateCurrency()
    {
        for (int i = 0; i < mCoinsText.Length; i++)
        {
            mCoinsText[i].text = GameData.GetTotalCoins().ToString("n0");
        }
    }
}
