/*
 * Runs one ride. Awake applies the saved volume and registers the static Agent, and Start spawns
 * the selected bike and sets its control scheme. PauseGame and ResumeGame freeze and release the
 * ride. TempData calls GameFinished on victory or timeout; it settles the result once, showing the
 * results screen, paying coins, unlocking the next level, storing totals and reporting
 * achievements. The navigation buttons reset time and audio, then load a scene asynchronously
 * behind a loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Agent;

    [Header("Player Bikes")]
    public int[] RacePrize;

    [Header("Player Bikes")]
    public List<GameObject> mPlayerBikes;
    public List<GameObject> mPlayerFracturedBikes;
    public GameObject PlayerBike;

    [Header("Player Riders")]
    public List<GameObject> mPlayerRiders;
    public List<GameObject> mPlayerRidersRagdoll;

    [Header("Environments")]
    public List<GameObject> mEnvironments;
    [Header("Player Camera")]

    public GameObject PlayerCamera;
    [Header("Pause HUD")]
    public GameObject PauseHUD;
    public Text ScoreText;
    public Text DistanceText;
    public Text NearPassText;
    public Text HighSpeedText;
    public Text TakedownsText;
    public Text TimerText;
    [Header("Game Over")]
    public GameObject GameOverHUD;
    public Text GameOver_Header;
    public Text GameOver_RacePrizeText;
    public Text GameOver_DistanceText;
    public Text GameOver_NearPassText;
    public Text GameOver_HighSpeedText;
    public Text GameOver_TakedownsText;
    public Text GameOver_DistanceText_Coins;
    public Text GameOver_NearPassText_Coins;
    public Text GameOver_HighSpeedText_Coins;
    public Text GameOver_TakedownsText_Coins;
    public Text GameOver_TotalCoinsText_Coins;

    /// <summary>
    /// Counts GameFinished calls so that only the first one takes effect.
    /// </summary>
    private int called;
    public GameObject mSnowFall;
    public GameObject LoadingBG;

    public int InitialReward;
    public GameObject RatePopup;

    private void Awake()
    {
        Agent = this;
        AudioListener.volume = GameData.GetMasterVolume();
        GameData.PlayedLevel = true;
    }

    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        InstantiatePlayerBike(GameData.CurrentBike);

        // 0 hides the on-screen buttons and 1 shows them; any other stored value leaves the bike's
        // control settings unchanged. Both schemes use a 45 degree steering limit.
        if(GameData.GetMotorcycleControl() == 0)
        {
            if(HUDManager.Agent)
                HUDManager.Agent.SetControlType(0);

            PlayerBike.GetComponent<BikeControl>().EnableButtons = false;
            PlayerBike.GetComponent<BikeControl>().bikeSetting.maxSteerAngle = 45f;
        }
        else if (GameData.GetMotorcycleControl() == 1)
        {
            if (HUDManager.Agent)
                HUDManager.Agent.SetControlType(1);

            PlayerBike.GetComponent<BikeControl>().EnableButtons = true;
            PlayerBike.GetComponent<BikeControl>().bikeSetting.maxSteerAngle = 45f;
        }
    }

    public void InstantiatePlayerBike(int PlayerBikeIndex)
    {
        // The index comes from GameData.CurrentBike and must be valid in both mPlayerBikes and
        // mPlayerFracturedBikes, which are parallel lists.
        PlayerBike = Instantiate(mPlayerBikes[PlayerBikeIndex]);
        PlayerCamera.GetComponent<BikeCamera>().target = PlayerBike.transform;
        PlayerCamera.GetComponent<BikeCamera>().enabled = true;

        //Attach Fractured Player Bike
        GameObject go = mPlayerFracturedBikes[PlayerBikeIndex];
        // The list entry itself, not a copy, is parented to the bike's main body and given the
        // intact model's position and scale.
        go.transform.parent = PlayerBike.GetComponent<BikeControl>().bikeSetting.MainBody;
        go.transform.position = PlayerBike.GetComponent<BikeAttributes>().PlayerBike.transform.position;
        go.transform.localScale = PlayerBike.GetComponent<BikeAttributes>().PlayerBike.transform.localScale;
        PlayerBike.GetComponent<BikeAttributes>().PlayerFracturedBike = go;

        PlayerCamera.GetComponent<BikeCamera>().enabled = true;
    }

    public void SetEnvironment(string str)
    {
        // Only the exact string "City" selects the first environment without snow or fog; any
        // other string selects the second with snow and fog.
        if (str.Equals("City"))
        {
            mEnvironments[0].SetActive(true);
            mEnvironments[1].SetActive(false);

            mSnowFall.SetActive(false);
            RenderSettings.fog = false;
        }
        else
        {
            mEnvironments[0].SetActive(false);
            mEnvironments[1].SetActive(true);

            mSnowFall.SetActive(true);
            RenderSettings.fog = true;
        }
    }

    public void PauseGame()
    {
        AdManager.mInstance.ShowInterstitial();
        PauseHUD.SetActive(true);
        // Time.timeScale 0 stops physics and scaled time, but Update still runs, so HoldValues is
        // what stops TempData adding score each frame.
        Time.timeScale = 0;
        AudioListener.pause = true;
        TempData.Agent.HoldValues = true;

        //Setting up the value
        ScoreText.text = TempData.Agent.GetScore().ToString();
        // Distance is already in kilometres; "F2" shows two decimals, e.g. 1.234 as 1.23.
        DistanceText.text = TempData.Agent.GetDistance().ToString("F2") + " KM";
        NearPassText.text = TempData.Agent.GetCloseCallsCount().ToString();
        HighSpeedText.text = TempData.Agent.GetHighSpeed().ToString("F0");
        TakedownsText.text = TempData.Agent.GetKnockoutsCount().ToString();
        // The timer text is copied from the HUD label, so it shows the value from the last frame
        // before the pause.
        TimerText.text = TempData.Agent.GetTimer();
    }

    public void ResumeGame()
    {
        PauseHUD.SetActive(false);
        // Restores the normal time, audio and TempData counting that PauseGame stopped.
        Time.timeScale = 1;
        AudioListener.pause = false;
        TempData.Agent.HoldValues = false;
    }

    public void GameFinished(int value)//0->Loose | 1->Win
    {
        // TempData schedules a victory on every frame a target is met until the ride is held, and
        // the timeout can also fire, so several calls can arrive; only the first is processed.
        called++;
        if (called > 1)
            return;

        int times = PlayerPrefs.GetInt("MissionTimes", 0);
        PlayerPrefs.SetInt("MissionTimes", times + 1);
        // The count is read before the increment, so the popup appears when the earlier count is
        // 3, 6, 9 and so on, i.e. on the 4th, 7th and 10th finish.
        if(times % 3 == 0 && times != 0)
        {
            RatePopup.SetActive(true);
        }

        PlayerBike.GetComponent<Rigidbody>().isKinematic = true;
        TrafficPoolingManager.Agent.StopMovement = true;

        

        AdManager.mInstance.ShowInterstitial();
        GameOverHUD.SetActive(true);

        if (value == 0)
        {
            GameOver_Header.text = "GAME OVER";
            AudioManager.Agent.LoseSound.Play();
        }
        else
        {
            GameOver_Header.text = "VICTORY";
            AudioManager.Agent.WinSound.Play();
        }
        Time.timeScale = 0;
        AudioListener.pause = true;
        TempData.Agent.HoldValues = true;

        //Setting up the value
        if(value == 1)
            GameOver_RacePrizeText.text = RacePrize[GameData.CurrentLevel].ToString();
        else
            GameOver_RacePrizeText.text = 0.ToString();
        GameOver_DistanceText.text = TempData.Agent.GetDistance().ToString("F2") + " KM";
        GameOver_NearPassText.text = TempData.Agent.GetCloseCallsCount().ToString();
        GameOver_HighSpeedText.text = TempData.Agent.GetHighSpeed().ToString("F0");
        GameOver_TakedownsText.text = TempData.Agent.GetKnockoutsCount().ToString();

        // The cast applies to GetDistance before the multiplication, so only whole kilometres
        // count: 2.7 km gives 2 * 100 = 200.
        GameOver_DistanceText_Coins.text = ((int)TempData.Agent.GetDistance() * 100).ToString();
        GameOver_NearPassText_Coins.text = (TempData.Agent.GetCloseCallsCount() * 10).ToString();
        GameOver_HighSpeedText_Coins.text = ((int)TempData.Agent.GetHighSpeed()).ToString();
        GameOver_TakedownsText_Coins.text = (TempData.Agent.GetKnockoutsCount() * 10).ToString();

        // Win example: a prize of 500, 2.7 km, 4 close calls, a top speed of 143.6 and 3 takedowns
        // give 500 + 200 + 40 + 143 + 30 = 913. A loss uses the same sum without the prize.
        if (value == 1)
            InitialReward = RacePrize[GameData.CurrentLevel] + ((int)TempData.Agent.GetDistance() * 100) + (TempData.Agent.GetCloseCallsCount() * 10) + ((int)TempData.Agent.GetHighSpeed()) + (TempData.Agent.GetKnockoutsCount() * 10);
        else if (value == 0)
            InitialReward = ((int)TempData.Agent.GetDistance() * 100) + (TempData.Agent.GetCloseCallsCount() * 10) + ((int)TempData.Agent.GetHighSpeed()) + (TempData.Agent.GetKnockoutsCount() * 10);

        GameOver_TotalCoinsText_Coins.text = InitialReward.ToString();
        // Goes through SetTotalCoins so that any visible coin labels refresh too.
        GameData.SetTotalCoins(GameData.GetTotalCoins() + InitialReward);



        if (value == 1)
        {
            // Unlocks the level after the current one.
            GameData.SetLevelUnlockStatus(GameData.CurrentLevel + 1);
        }

        // Adds the takedowns of this ride.
        GameData.SetTotalKnockouts(GameData.GetTotalKnockouts() + TempData.Agent.GetKnockoutsCount());

        // Achievements, and the best-distance record below, are updated only when the game
        // services singleton exists.
        if (GameServicesManager.mInstance)
        {
            // Each group reports only the highest tier reached, e.g. 12 takedowns reports Silver
            // but not Bronze.
            if (TempData.Agent.GetKnockoutsCount() >= 20)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_TheChampion_Gold, 100.0f);
            }
            else if (TempData.Agent.GetKnockoutsCount() >= 10)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_TheChampion_Silver, 100.0f);
            }
            else if (TempData.Agent.GetKnockoutsCount() >= 5)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_TheChampion_Bronze, 100.0f);
            }

            if (TempData.Agent.GetCloseCallsCount() >= 30)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_Undeath_Gold, 100.0f);
            }
            else if (TempData.Agent.GetCloseCallsCount() >= 20)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_Undeath_Silver, 100.0f);
            }
            else if (TempData.Agent.GetCloseCallsCount() >= 10)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_Undeath_Bronze, 100.0f);
            }
            // Compares the stored whole kilometres with the unrounded distance, so a stored 2 and
            // a ride of 2.4 km still pass, store 2 again and resubmit it to the leaderboard.
            if (GameData.GetMaxDistance() < TempData.Agent.GetDistance())
            {
                GameData.SetMaxDistance((int)TempData.Agent.GetDistance());
            }

            // Thresholds are in kilometres: 5 or more is Gold, 3 is Silver and 1 is Bronze.
            if (TempData.Agent.GetDistance() >= 5f)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_AroundTheWorld_Gold, 100.0f);
            }
            else if (TempData.Agent.GetDistance() >= 3f)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_AroundTheWorld_Silver, 100.0f);
            }
            else if (TempData.Agent.GetDistance() >= 1f)
            {
                GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_AroundTheWorld_Bronze, 100.0f);
            }
        }
    }

    public void OnHome()
    {
        // timeScale and the listener pause are global, so they are restored here; otherwise the
        // next scene would start frozen and silent.
        Time.timeScale = 1;
        AudioListener.pause = false;
        StartCoroutine(LoadAsyncScene(0));
    }

    public void OnLevels()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        PlayerPrefs.SetString("TargetHUD", "Levels");
        StartCoroutine(LoadAsyncScene(0));
    }

    public void OnRestartGame()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        StartCoroutine(LoadAsyncScene(1));
    }

    IEnumerator LoadAsyncScene(int sceneIndex)
    {
        LoadingBG.SetActive(true);
        // With activation held back, loading progress stops at 0.9, so the loop waits until
        // progress passes 0.89 and then lets the scene switch in.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);
        async.allowSceneActivation = false;

        while (async.progress <= 0.89f)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }

    public void OnRateGame()
    {
        // Opens the game's store page through the platform's URL handler.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorvatorgames.crazy.fury.rider.bike.fighting.stunt.highway.game");
    }

    public void OnMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Dorvator+Games");
    }
}
