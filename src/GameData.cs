/*
 * Persists progress through PlayerPrefs: coins, bike and level unlock flags (1 is unlocked, 0 or
 * absent is locked), remaining bike-prize videos, master volume, knockout and best-distance
 * totals, and the control scheme. It also holds static per-session values. Some setters refresh
 * the coin display, or forward values to GameServicesManager achievements and leaderboards when
 * those singletons exist.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    public static int CurrentLevel;
    public static bool GameRunning = false;
    public static int CurrentBike;
    public static bool PlayedLevel;

    public static void SetTotalCoins(int tempCoins)
    {
        PlayerPrefs.SetInt("TotalCoins", tempCoins);
        // Refreshes the coin labels right away when a DisplayCurrency is loaded; otherwise its
        // Start shows the stored value later.
        if (DisplayCurrency.Agent)
            DisplayCurrency.Agent.UpdateCurrency();
    }

    public static int GetTotalCoins()
    {
        return PlayerPrefs.GetInt("TotalCoins", 0);
    }

    public static void SetBikeUnlockStatus(int Bike)
    {
        PlayerPrefs.SetInt("BikeStatus_" + Bike, 1);//0=Locked ; 1=Unlocked

        // The count includes this bike, and a tier is reported only when the count lands exactly
        // on 3, 5 or 9; e.g. the fourth unlock reports nothing.
        switch (GetTotalBikesUnlocked())
        {
            case 3:
                if(GameServicesManager.mInstance)
                    GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_RichieRich_Bronze, 100.0f);
                break;
            case 5:
                if (GameServicesManager.mInstance)
                    GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_RichieRich_Silver, 100.0f);
                break;
            case 9:
                if (GameServicesManager.mInstance)
                    GameServicesManager.mInstance.OnReportProgressToAchievements(GameServicesManager.mInstance.Achievement_RichieRich_Gold, 100.0f);
                break;
            default:
                break;
        }
    }

    public static int GetBikeUnlockStatus(int Bike)
    {
        return PlayerPrefs.GetInt("BikeStatus_" + Bike, 0);
    }

    public static int GetTotalBikesUnlocked()
    {
        int tempBikesUnlocked = 0;
        // Only indices 0 to 29 are counted, so a bike numbered 30 or above never adds to the
        // total.
        for (int i = 0; i < 30; i++)
        {
            if (GameData.GetBikeUnlockStatus(i) == 1)
            {
                tempBikesUnlocked++;
            }
        }

        return tempBikesUnlocked;
    }

    public static void SetBike_PrizeRemainingVideos(int value)
    {
        PlayerPrefs.SetInt("BikeUnlockRemaianingVideos", value);
    }

    public static int GetBike_PrizeRemainingVideos()
    {
        // A player with no stored value starts with 5.
        return PlayerPrefs.GetInt("BikeUnlockRemaianingVideos", 5);
    }

    public static void SetMasterVolume(float value)
    {
        PlayerPrefs.SetFloat("MasterVolume", value);
    }

    public static float GetMasterVolume()
    {
        return PlayerPrefs.GetFloat("MasterVolume", 1f);
    }

    public static void SetLevelUnlockStatus(int Level)
    {
        PlayerPrefs.SetInt("LevelStatus_" + Level, 1);//0=Locked ; 1=Unlocked
    }

    public static int GetLevelUnlockStatus(int Level)
    {
        return PlayerPrefs.GetInt("LevelStatus_" + Level, 0);
    }

    public static int GetTotalMissionsUnlocked()
    {
        int tempLevelUnlocked = 0;
        // The same 0 to 29 scan as the bike count, over the level flags.
        for (int i = 0; i < 30; i++)
        {
            if (GameData.GetLevelUnlockStatus(i) == 1)
            {
                tempLevelUnlocked++;
            }
        }

        return tempLevelUnlocked;
    }

    public static void SetTotalKnockouts(int count)
    {
        PlayerPrefs.SetInt("TotalKnockouts", count);

        // The leaderboard receives the new running total, not this ride's count.
        if (GameServicesManager.mInstance)
            GameServicesManager.mInstance.OnAddScoreToLeaderBorad(GameServicesManager.mInstance.Leaderboard_Knockouts, count);

    }

    public static int GetTotalKnockouts()
    {
        return PlayerPrefs.GetInt("TotalKnockouts", 0);
    }

    public static void SetMaxDistance(int distance)
    {
        // GameManager passes the ride distance truncated to int, so this stores whole kilometres.
        PlayerPrefs.SetInt("MaxDistance", distance);

        if (GameServicesManager.mInstance)
            GameServicesManager.mInstance.OnAddScoreToLeaderBorad(GameServicesManager.mInstance.Leaderboard_MaxDistance, distance);
    }

    public static int GetMaxDistance()
    {
        return PlayerPrefs.GetInt("MaxDistance", 0);
    }

    public static void SetMotorcycleControl(int index)
    {
        PlayerPrefs.SetInt("MotorcycleControl", index);
    }

    public static int GetMotorcycleControl()
    {
        // Defaults to 0, which GameManager treats as the scheme without on-screen buttons.
        return PlayerPrefs.GetInt("MotorcycleControl", 0);
    }
}
