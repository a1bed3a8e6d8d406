/*
 * Runs the bike selection screen. A wrapping index picks which showcase object is active, and each
 * selection updates the buy, next and video controls from the unlock status stored in GameData,
 * then fills the spec bars with fixed values for that index. A purchase takes coins through
 * GameData and reselects the same bike so the controls match its new status; when coins fall
 * short, control passes to PurchaseManager. A video counter kept in GameData unlocks bike 1 when
 * it reaches zero. Confirming a bike stores its index, requests an interstitial and loads scene 1
 * asynchronously behind a loading background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GarageController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the instance that woke most recently.
    /// </summary>
    public static GarageController Agent;

    /// <summary>
    /// PreviousBike and NextBike keep this within 0..ShowcaseBikes.Length-1, but SelectBike takes
    /// whatever index it is given, so callers must pass a valid one.
    /// </summary>
    private int SelectionIndex = 0;

    public GameObject[] ShowcaseBikes;

    [Header("Buttons")]
    public GameObject BuyButton;

    public GameObject NextButton;

    public GameObject CurrencyDisplay;

    public GameObject WatchVideoToUnlockBike;

    public GameObject WatchVideoToGetFreeCoins;

    [Header("Weapon Prices")]
    public int[] WeaponPrice;

    public Text WeaponPriceText;

    [Header("Popups")]
    public GameObject InsufficientCoinsPopup;

    public GameObject LoadingBG;

    [Header("Bike Specifications")]
    public Image[] BikeSpecifications;

    void Awake()
    {
        Agent = this;
    }

    void Start()
    {
        // Bike 0 gets the same unlock call used after a purchase, so the first bike is owned from
        // the start.
        GameData.SetBikeUnlockStatus(0);

        SelectBike(0);

        // The label is built from the stored count of remaining videos, and WatchedVideo rebuilds
        // the same string after each decrement.
        WatchVideoToUnlockBike.transform.GetChild(0).GetComponent<Text>().text = "WATCH <color=orange>" + GameData.GetBike_PrizeRemainingVideos() + " VIDEOS </color>TO UNLOCK THIS VEHICLE";
    }

    public void UpdateUI()
    {
        // Reselects the current index so the controls and price follow unlock changes made
        // elsewhere.
        SelectBike(SelectionIndex);
    }

    public void PreviousBike()
    {
        SelectionIndex--;

        // Stepping back from 0 wraps to the last bike; with 9 bikes, -1 becomes 8.
        if (SelectionIndex < 0)
        {
            SelectionIndex = (ShowcaseBikes.Length - 1);
        }

        SelectBike(SelectionIndex);
    }

    public void NextBike()
    {
        SelectionIndex++;

        // Stepping past the last bike wraps to the first; with 9 bikes, 8 goes to 9 and then to 0.
        if (SelectionIndex > (ShowcaseBikes.Length - 1))
        {
            SelectionIndex = 0;
        }

        SelectBike(SelectionIndex);
    }

    public void SelectBike(int index)
    {
        SelectionIndex = index;

        // Hiding every showcase first leaves exactly one visible after the call.
        for (int i = 0; i < ShowcaseBikes.Length; i++)
        {
            ShowcaseBikes[i].SetActive(false);
        }

        ShowcaseBikes[SelectionIndex].SetActive(true);

        CheckBikeUnlockStatus(SelectionIndex);

        // Fill values are fixed for indices 0 to 8. Any other index leaves the bars showing the
        // previously selected bike's values.
        switch (index)
        {
            case 0:
                BikeSpecifications[0].fillAmount = 0.75f;
                BikeSpecifications[1].fillAmount = 0.8f;
                BikeSpecifications[2].fillAmount = 0.8f;
                BikeSpecifications[3].fillAmount = 0.55f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;

            case 1:
                BikeSpecifications[0].fillAmount = 0.82f;
                BikeSpecifications[1].fillAmount = 0.70f;
                BikeSpecifications[2].fillAmount = 0.95f;
                BikeSpecifications[3].fillAmount = 0.60f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;
            case 2:
                BikeSpecifications[0].fillAmount = 0.82f;
                BikeSpecifications[1].fillAmount = 0.70f;
                BikeSpecifications[2].fillAmount = 0.95f;
                BikeSpecifications[3].fillAmount = 0.62f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;
            case 3:
                BikeSpecifications[0].fillAmount = 0.70f;
                BikeSpecifications[1].fillAmount = 0.60f;
                BikeSpecifications[2].fillAmount = 0.80f;
                BikeSpecifications[3].fillAmount = 0.70f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;
            case 4:
                BikeSpecifications[0].fillAmount = 0.71f;
                BikeSpecifications[1].fillAmount = 0.65f;
                BikeSpecifications[2].fillAmount = 0.75f;
                BikeSpecifications[3].fillAmount = 0.75f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;

            case 5:
                BikeSpecifications[0].fillAmount = 0.68f;
                BikeSpecifications[1].fillAmount = 0.72f;
                BikeSpecifications[2].fillAmount = 0.70f;
                BikeSpecifications[3].fillAmount = 0.75f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;

            case 6:
                BikeSpecifications[0].fillAmount = 0.85f;
                BikeSpecifications[1].fillAmount = 0.80f;
                BikeSpecifications[2].fillAmount = 0.85f;
                BikeSpecifications[3].fillAmount = 0.82f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;

            case 7:
                BikeSpecifications[0].fillAmount = 0.90f;
                BikeSpecifications[1].fillAmount = 0.85f;
                BikeSpecifications[2].fillAmount = 0.95f;
                BikeSpecifications[3].fillAmount = 0.85f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;

            case 8:
                BikeSpecifications[0].fillAmount = 0.95f;
                BikeSpecifications[1].fillAmount = 0.90f;
                BikeSpecifications[2].fillAmount = 0.90f;
                BikeSpecifications[3].fillAmount = 0.90f;
                BikeSpecifications[4].fillAmount = 0.75f;
                break;


        }

    }

    private void CheckBikeUnlockStatus(int index)
    {
        // A status of 0 means locked. The buy button and price are shown and Next is hidden.
        if (GameData.GetBikeUnlockStatus(index) == 0)
        {
            BuyButton.SetActive(true);
            CurrencyDisplay.SetActive(true);
            NextButton.SetActive(false);

            // Only index 1 offers unlocking by video. Every other locked bike shows the free-coins
            // video instead.
            if (index == 1)
            {
                WatchVideoToUnlockBike.SetActive(true);
                WatchVideoToGetFreeCoins.SetActive(false);
            }
            else
            {
                WatchVideoToUnlockBike.SetActive(false);
                WatchVideoToGetFreeCoins.SetActive(true);
            }

            // "n0" gives group separators and no decimals; under an English culture, 25000 becomes
            // "25,000".
            WeaponPriceText.text = WeaponPrice[index].ToString("n0");
        }

        else
        {
            // Owned bike: purchase controls are hidden and Next is shown.
            BuyButton.SetActive(false);
            CurrencyDisplay.SetActive(false);
            NextButton.SetActive(true);
            WatchVideoToUnlockBike.SetActive(false);
            WatchVideoToGetFreeCoins.SetActive(true);
        }
    }

    public void PurchaseBike()
    {
        // The test uses <=, so having exactly the price is enough. For 1000 coins and a price of
        // 1000, the balance becomes 0.
        if (WeaponPrice[SelectionIndex] <= GameData.GetTotalCoins())
        {
            GameData.SetTotalCoins(GameData.GetTotalCoins() - WeaponPrice[SelectionIndex]);

            // Unlock first, then reselect, so the screen switches to the owned-state controls.
            GameData.SetBikeUnlockStatus(SelectionIndex);

            SelectBike(SelectionIndex);
        }

        else
        {
            // Not enough coins hands off to PurchaseManager.Agent.BuyAllMotorbikes.
            PurchaseManager.Agent.BuyAllMotorbikes();    
        }
    }

    public void WatchedVideo()
    {
        // Each call uses up one video. Starting from 3, the third call reaches 0 and unlocks bike
        // 1. The buttons are not refreshed here; UpdateUI is needed to show the change.
        GameData.SetBike_PrizeRemainingVideos(GameData.GetBike_PrizeRemainingVideos() - 1);

        WatchVideoToUnlockBike.transform.GetChild(0).GetComponent<Text>().text = "WATCH <color=orange>" + GameData.GetBike_PrizeRemainingVideos() + " VIDEOS </color>TO UNLOCK THIS VEHICLE";

        if (GameData.GetBike_PrizeRemainingVideos() == 0)
        {
            GameData.SetBikeUnlockStatus(1);
        }

    }

    public void OnNext()
    {
        // The interstitial is requested before the bike index is stored and the load begins.
        AdManager.mInstance.ShowInterstitial();

        GameData.CurrentBike = SelectionIndex;

        StartCoroutine(LoadAsyncScene(1));
    }

    IEnumerator LoadAsyncScene(int sceneIndex)
    {
        // The loading background is shown before the load starts so it covers the whole wait.
        LoadingBG.SetActive(true);

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);
        // With activation held back, Unity reports progress that stops at 0.9 until activation is
        // allowed. The loop below waits for that point.
        async.allowSceneActivation = false;

        while (async.progress <= 0.89f)
        {
            // Polls once per frame.
            yield return null;
        }

        // Allowing activation lets the loaded scene replace the current one.
        async.allowSceneActivation = true;
    }


}
