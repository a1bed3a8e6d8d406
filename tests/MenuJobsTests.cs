/*
 * Drives the menu scene and the ride through text commands such as "click path", "key", "pick path
 * n", "hit", "wait seconds", "steer" and "tilt", then checks which objects are active, label
 * texts, saved GameData and PlayerPrefs values, and the printed output. Launch wipes everything
 * saved before a run, while Relaunch keeps it, so a test uses Relaunch to see what a second
 * session does with what the first one stored. The tests share static game state, which is why
 * Game turns off parallel test runs.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The menu scene.
/// </summary>
public class MenuJobsTests
{
    /// <summary>
    /// The first Launch deletes all prefs, so this is session one and only the welcome popup shows.
    /// After Relaunch the saved SessionsCount is 2, the ad popup replaces the welcome one, and the
    /// master volume of 0 saved beforehand is applied to AudioListener at start.
    /// </summary>
    [Fact]
    public void Start_AppliesVolumeCountsSessionAndShowsWelcomeThenAdPopup()
    {
        Launch();
        Assert.True(Active("Canvas/WelcomeBonusPopup"));
        Assert.False(Active("Canvas/AdvertisementPopup"));

        GameData.SetMasterVolume(0f);
        Relaunch();
        Assert.Equal(2, PlayerPrefs.GetInt("SessionsCount"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Active("Canvas/AdvertisementPopup"));
        Assert.False(Active("Canvas/WelcomeBonusPopup"));
    }

    /// <summary>
    /// Claiming adds 500 to the saved 1000, giving 1500, which both the menu and the garage labels
    /// show as "1,500" under the invariant culture that Game sets.
    /// </summary>
    [Fact]
    public void WelcomeBonus_AddsFiveHundredToEveryCoinLabel()
    {
        Launch();
        GameData.SetTotalCoins(1000);
        Play("click Canvas/WelcomeBonusPopup/Claim");
        Assert.Equal(1500, GameData.GetTotalCoins());
        Assert.Equal("1,500", Text("Canvas/MainMenu/Coins"));
        Assert.Equal("1,500", Text("Canvas/Garage/Coins"));
        Assert.False(Active("Canvas/WelcomeBonusPopup"));
    }

    /// <summary>
    /// Escape only opens the popup; the quit comes from its Exit button, which the stub reports by
    /// printing "quit" and setting Host.Quitting.
    /// </summary>
    [Fact]
    public void Exit_EscapeOpensPopupAndExitQuits()
    {
        Launch();
        Play("key Escape");
        Assert.True(Active("Canvas/ExitPopup"));
        Play("click Canvas/ExitPopup/Exit");
        Assert.Contains("quit", Output);
        Assert.True(Host.Quitting);
    }

    /// <summary>
    /// Ride(2) starts a first run on level index 2. The two hits give the Knockouts score of 2, and
    /// "wait 0.1" after Home lets the menu scene load before its buttons are clicked. The expected
    /// text holds the exact lines and their order.
    /// </summary>
    [Fact]
    public void LeaderboardsAndAchievements_ShowWhatARideReported()
    {
        Ride(2);
        Play("hit Ride/Opponents/Opponent1", "hit Ride/Opponents/Opponent2", "wait 26", "click Canvas/GameOver/Home", "wait 0.1", "click Canvas/MainMenu/Leaderboards", "click Canvas/MainMenu/Achievements");
        Assert.Contains("services: leaderboards\n  Knockouts: 2\n  MaxDistance: 1", Output);
        Assert.Contains("services: achievements\n  AroundTheWorld_Bronze: 100%", Output);
    }

    /// <summary>
    /// Both screens print one "open url" line per button, and the game over's rate page is not the
    /// same as the menu's. The ride waits 1.1 seconds after the crash before its buttons are
    /// clicked.
    /// </summary>
    [Fact]
    public void RateAndMoreGames_OpenStorePagesFromMenuAndGameOver()
    {
        Launch();
        Play("click Canvas/MainMenu/Rate", "click Canvas/MainMenu/MoreGames");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.brabenix", Output);
        Assert.Contains("open url: https://play.google.com/store/apps/developer?id=Dorvator+Games", Output);

        Ride(0);
        Play("hit Ride/Walls/WallLeft", "wait 1.1", "click Canvas/GameOver/Rate", "click Canvas/GameOver/MoreGames");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.dorvatorgames", Output);
        Assert.Contains("developer?id=Dorvator+Games", Output);
    }

    /// <summary>
    /// One toggle switches both Sound and Music: the labels read OFF, the knob sits at x = -44 and
    /// the saved master volume is 0. After a relaunch the saved OFF is shown again, and clicking
    /// the Music toggle turns both back ON at x = 44 with a volume of 1.
    /// </summary>
    [Fact]
    public void SoundToggle_SwitchesBothAndIsShownOnNextStart()
    {
        Launch();
        Play("click Canvas/MainMenu/Settings", "click Canvas/Settings/Sound/Toggle");
        Assert.Equal("OFF", Text("Canvas/Settings/Sound/Label"));
        Assert.Equal("OFF", Text("Canvas/Settings/Music/Label"));
        Assert.False(Active("Canvas/Settings/Music/YellowBG"));
        Assert.Equal(-44, Find("Canvas/Settings/Music/Toggle").transform.localPosition.x);
        Assert.Equal(0f, GameData.GetMasterVolume());
        Assert.Equal(0f, AudioListener.volume);

        Relaunch();
        Play("click Canvas/MainMenu/Settings");
        Assert.Equal("OFF", Text("Canvas/Settings/Sound/Label"));
        Play("click Canvas/Settings/Music/Toggle");
        Assert.Equal("ON", Text("Canvas/Settings/Sound/Label"));
        Assert.Equal(44, Find("Canvas/Settings/Sound/Toggle").transform.localPosition.x);
        Assert.Equal(1f, GameData.GetMasterVolume());
    }

    /// <summary>
    /// Control type 1 shows the HUD buttons in the ride, and the pause dropdown reads the saved
    /// value. Picking 0 hides them at once. With type 0 the Horizontal axis ("steer 1") leaves
    /// steer at 0, while a tilt of -1 gives -45, the tilt's sign times maxSteerAngle of 45.
    /// </summary>
    [Fact]
    public void ControlType_IsSavedAndSwitchesTheRideAtOnce()
    {
        Launch();
        Play("click Canvas/MainMenu/Settings", "pick Canvas/Settings/Control 1");
        Assert.Equal(1, GameData.GetMotorcycleControl());

        Load(1);
        BikeControl bike = GameManager.Agent.PlayerBike.GetComponent<BikeControl>();
        Assert.True(Active("Canvas/HUD/Buttons"));
        Assert.True(bike.EnableButtons);
        Play("click Canvas/HUD/Pause");
        Assert.Equal(1, Get<UnityEngine.UI.Dropdown>("Canvas/Pause/Control").value);
        Play("pick Canvas/Pause/Control 0", "click Canvas/Pause/Resume");
        Assert.False(Active("Canvas/HUD/Buttons"));
        Assert.False(bike.EnableButtons);
        Assert.Equal(45f, bike.bikeSetting.maxSteerAngle);
        Play("steer 1", "wait 0.2");
        Assert.Equal(0f, bike.steer);
        Play("tilt -1", "wait 0.2");
        Assert.Equal(-45f, bike.steer);
    }

    /// <summary>
    /// Two menu loads are expected, one at launch and one after the reset, and the reload must show
    /// the wiped coins and the locked level 4.
    /// </summary>
    [Fact]
    public void ResetGame_WipesProgressAndReloadsTheMenu()
    {
        Launch();
        GameData.SetTotalCoins(1000);
        GameData.SetLevelUnlockStatus(4);
        Play("click Canvas/MainMenu/Settings", "click Canvas/Settings/Reset");
        Assert.Equal(2, Count("scene loaded: 0"));
        Assert.Equal(0, GameData.GetLevelUnlockStatus(4));
        Assert.Equal("0", Text("Canvas/MainMenu/Coins"));
        Assert.False(Active("Canvas/Settings"));
    }

    /// <summary>
    /// Unlocking index 2 opens Level3, since LevelN stands for index N - 1 and Level1 is open
    /// without a save. Clicking the locked Level2 leaves CurrentLevel at 0 and the picker open.
    /// Clicking Level3 sets it to 2 and moves on to the garage.
    /// </summary>
    [Fact]
    public void LevelPicker_LocksLevelsAndPressingAnOpenOneChoosesIt()
    {
        Launch();
        GameData.SetLevelUnlockStatus(2);
        Play("click Canvas/MainMenu/Play");
        Assert.False(Active("Canvas/Levels/Level1/Lock"));
        Assert.True(Active("Canvas/Levels/Level2/Lock"));
        Assert.False(Active("Canvas/Levels/Level3/Lock"));

        Play("click Canvas/Levels/Level2");
        Assert.True(Active("Canvas/Levels"));
        Assert.Equal(0, GameData.CurrentLevel);

        Play("click Canvas/Levels/Level3");
        Assert.Equal(2, GameData.CurrentLevel);
        Assert.True(Active("Canvas/Garage"));
        Assert.False(Active("Canvas/Levels"));
    }

    /// <summary>
    /// Previous from the first bike wraps round to Bike9, which is locked, so Buy and its price
    /// show and Next is hidden. Next wraps back to Bike1, which is free. Turning 29 to 31 degrees
    /// in one second means a spin of about 30 degrees per second.
    /// </summary>
    [Fact]
    public void Garage_WrapsAroundAndShowsOneSpinningBikeWithItsStats()
    {
        Launch();
        Play("click Canvas/MainMenu/Play", "click Canvas/Levels/Level1", "click Canvas/Garage/PreviousBike");
        Assert.True(Active("Showroom/Bike9"));
        Assert.False(Active("Showroom/Bike1"));
        Assert.Equal("30,000", Text("Canvas/Garage/Price/Text"));
        Assert.True(Active("Canvas/Garage/Buy"));
        Assert.False(Active("Canvas/Garage/Next"));
        Assert.Equal(0.95f, Get<UnityEngine.UI.Image>("Canvas/Garage/Specifications/Stat1").fillAmount);

        Play("click Canvas/Garage/NextBike");
        float turned = Find("Showroom/Bike1").transform.rotation.eulerAngles.y;
        Play("wait 1");
        Assert.InRange(Find("Showroom/Bike1").transform.rotation.eulerAngles.y - turned, 29f, 31f);
        Assert.True(Active("Showroom/Bike1"));
        Assert.False(Active("Showroom/Bike9"));
        Assert.True(Active("Canvas/Garage/Next"));
        Assert.False(Active("Canvas/Garage/Price"));
        Assert.Equal(0.55f, Get<UnityEngine.UI.Image>("Canvas/Garage/Specifications/Stat4").fillAmount);
    }

    /// <summary>
    /// Two clicks on NextBike pick index 2, which costs 5000 of the 6000 coins and leaves 1000.
    /// Index 3 is then paid through the store, and since Relaunch sets StoreBilling.Paid to false,
    /// nothing is unlocked or spent.
    /// </summary>
    [Fact]
    public void BuyBike_SpendsThePriceOrAsksTheStore()
    {
        Launch();
        GameData.SetTotalCoins(6000);
        Play("click Canvas/MainMenu/Play", "click Canvas/Levels/Level1", "click Canvas/Garage/NextBike", "click Canvas/Garage/NextBike", "click Canvas/Garage/Buy");
        Assert.Equal(1000, GameData.GetTotalCoins());
        Assert.Equal(1, GameData.GetBikeUnlockStatus(2));
        Assert.True(Active("Canvas/Garage/Next"));

        Play("click Canvas/Garage/NextBike", "click Canvas/Garage/Buy");
        Assert.Contains("store: buy all_motorbikes: unpaid", Output);
        Assert.Equal(0, GameData.GetBikeUnlockStatus(3));
        Assert.Equal(1000, GameData.GetTotalCoins());
        Assert.True(Active("Canvas/Garage/Buy"));
    }

    /// <summary>
    /// After two videos the label says 3 remain, so it takes five videos in all before bike index 1
    /// is unlocked and Next replaces the video button.
    /// </summary>
    [Fact]
    public void UnlockBikeTwoByVideos_CountsDownAndUnlocksAtZero()
    {
        Launch();
        Play("click Canvas/MainMenu/Play", "click Canvas/Levels/Level1", "click Canvas/Garage/NextBike");
        Play("click Canvas/Garage/WatchVideo", "click Canvas/Garage/WatchVideo");
        Assert.Equal("WATCH <color=orange>3 VIDEOS </color>TO UNLOCK THIS VEHICLE", Text("Canvas/Garage/WatchVideo/Text"));
        Assert.Equal(0, GameData.GetBikeUnlockStatus(1));

        Play("click Canvas/Garage/WatchVideo", "click Canvas/Garage/WatchVideo", "click Canvas/Garage/WatchVideo");
        Assert.Equal(1, GameData.GetBikeUnlockStatus(1));
        Assert.True(Active("Canvas/Garage/Next"));
        Assert.False(Active("Canvas/Garage/WatchVideo"));
    }

    /// <summary>
    /// Unlock status for index 2 lets Next start the ride: an interstitial is shown, CurrentBike
    /// becomes 2, the loading panel appears, and 0.1 seconds later scene 1 holds a clone of Bike3,
    /// the bike for index 2.
    /// </summary>
    [Fact]
    public void StartTheRide_ShowsAdStoresBikeAndLoadsTheRide()
    {
        Launch();
        GameData.SetBikeUnlockStatus(2);
        Play("click Canvas/MainMenu/Play", "click Canvas/Levels/Level1", "click Canvas/Garage/NextBike", "click Canvas/Garage/NextBike");
        Play("click Canvas/Garage/Next");
        Assert.Contains("ads: interstitial shown", Output);
        Assert.Equal(2, GameData.CurrentBike);
        Assert.True(Active("Canvas/Loading"));
        Play("wait 0.1");
        Assert.Contains("scene loaded: 1", Output);
        Assert.NotNull(Find("Bike3(Clone)"));
    }

    /// <summary>
    /// Home after a game over brings up the buy-all-vehicles popup on top of the main menu. Load(1)
    /// goes back to the ride without a new Launch, and Levels then shows the buy-all-levels popup
    /// with the level picker in place of the menu.
    /// </summary>
    [Fact]
    public void BackFromARide_OffersVehiclesOrLevelsAndLevelsOpensThePicker()
    {
        Ride(0);
        Play("hit Ride/Walls/WallLeft", "wait 1.1", "click Canvas/GameOver/Home", "wait 0.1");
        Assert.True(Active("Canvas/BuyAllVehiclesPopup"));
        Assert.True(Active("Canvas/MainMenu"));

        Load(1);
        Play("hit Ride/Walls/WallLeft", "wait 1.1", "click Canvas/GameOver/Levels", "wait 0.1");
        Assert.True(Active("Canvas/BuyAllLevelsPopup"));
        Assert.True(Active("Canvas/Levels"));
        Assert.False(Active("Canvas/MainMenu"));
    }
}
