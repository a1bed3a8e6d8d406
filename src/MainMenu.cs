/*
 * Runs the main menu. On start it applies the stored master volume, counts sessions in
 * PlayerPrefs, chooses which popups open, and can jump straight to the levels panel. Its buttons
 * open leaderboards, achievements and store pages, quit the app or grant a coin bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour
{
    public GameObject ExitPopup;

    public GameObject AdvertisementPopup;

    public GameObject WelcomeBonusPopup;

    public GameObject MainMenuGUI;

    public GameObject LevelsGUI;

    public GameObject BuyAllVehiclesPopup;

    public GameObject BuyAllLevelsPopup;

    void Start ()
    {
        AudioListener.volume = GameData.GetMasterVolume();

        // Counted on every Start, including each return to the menu, not just each launch.
        int SessionsCount = PlayerPrefs.GetInt("SessionsCount",0);


        SessionsCount++;

        PlayerPrefs.SetInt("SessionsCount", SessionsCount);


        // GameRunning limits these popups to the first menu Start of a run. The very first session
        // gets the welcome bonus; later sessions get the advertisement popup.
        if (SessionsCount == 1 && !GameData.GameRunning)
        {
            WelcomeBonusPopup.SetActive(true);
        }

        if (SessionsCount != 1 && !GameData.GameRunning)
        {
            AdvertisementPopup.SetActive(true);
        }

        GameData.GameRunning = true;

        // A "Levels" value opens the levels panel once. It is reset to "Menu" right after, so the
        // next visit shows the main panel.
        if(PlayerPrefs.GetString("TargetHUD","Menu")=="Levels")
        {
            MainMenuGUI.SetActive(false);

            LevelsGUI.SetActive(true);
        }

        PlayerPrefs.SetString("TargetHUD", "Menu");

        if (GameData.PlayedLevel)
        {
            GameData.PlayedLevel = false;
            print(SessionsCount);
            // After a played level, an even count shows the buy-all-vehicles popup and an odd
            // count shows buy-all-levels; a count of 4 gives vehicles.
            if ((SessionsCount % 2) == 0)
            {
                BuyAllVehiclesPopup.SetActive(true);
            }
            else
            {

                BuyAllLevelsPopup.SetActive(true);
            }
            
        }

    }

    void Update ()
    {
		// Escape also corresponds to the Android back button.
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            ExitPopup.SetActive(true);
        }
	}

    public void OnLeaderboardsShow()
    {
        GameServicesManager.mInstance.OnShowLeaderBoardsUI();
    }

    public void OnAchievementsShow()
    {
        GameServicesManager.mInstance.OnShowAchievementsUI();
    }

    public void OnRateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.brabenix.crazy.fury.rider.bike.fighting.stunt.highway.game");
    }

    public void OnMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Dorvator+Games");

    }

    public void OnExit()
    {
        Application.Quit();
    }

    public void OnWelcomeBonus()
    {
        // Adds 500 coins on every call; nothing here limits it to once.
        GameData.SetTotalCoins(GameData.GetTotalCoins() + 500);
    }
}
