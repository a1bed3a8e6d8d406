/*
 * Checks the branches and limits of the game rules that the job tests leave out. Each test starts
 * from Launch, Load or Ride and checks values stored in PlayerPrefs and GameData, achievement keys
 * in GameServicesManager, and scene state. Several tests push inputs past their usual range, such
 * as a negative video count, a control type of 2, or a victory and a crash in the same ride.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The branches and error paths that the jobs rest on and no job test takes.
/// </summary>
public class RulesTests
{
    [Fact]
    public void MenuPopups_ShowOnlyOnTheFirstMenuLoadOfARun()
    {
        // Closing the welcome popup and loading the menu again makes session 2, and on that load
        // none of the four popups show.
        Launch();
        Play("click Canvas/WelcomeBonusPopup/Close");
        Load(0);
        Assert.Equal(2, PlayerPrefs.GetInt("SessionsCount"));
        Assert.False(Active("Canvas/WelcomeBonusPopup") || Active("Canvas/AdvertisementPopup"));
        Assert.False(Active("Canvas/BuyAllVehiclesPopup") || Active("Canvas/BuyAllLevelsPopup"));
    }

    [Fact]
    public void BikeUnlocks_ReportTheRichieRichTiersAtThreeFiveAndNine()
    {
        Launch();
        // Bikes 1 to 8 are unlocked one at a time, and the achievement count is read after each.
        // New tiers arrive after the second, fourth and eighth unlock. The expected keys are
        // listed in alphabetical order, not tier order.
        int[] reported = Enumerable.Range(1, 8).Select(bike =>
        {
            GameData.SetBikeUnlockStatus(bike);
            return GameServicesManager.sAchievements.Count;
        }).ToArray();
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 2, 2, 3 }, reported);
        Assert.Equal(new[] { "RichieRich_Bronze", "RichieRich_Gold", "RichieRich_Silver" }, GameServicesManager.sAchievements.Keys);
    }

    [Fact]
    public void AllMotorbikesPurchase_WhenPaidUnlocksEveryBikeAndRefreshesTheGarage()
    {
        Launch();
        // With the store set to pay, Buy on the garage page reached by PreviousBike purchases
        // all_motorbikes. All 9 bikes unlock and the Buy button gives way to Next.
        StoreBilling.Paid = true;
        Play("click Canvas/MainMenu/Play", "click Canvas/Levels/Level1", "click Canvas/Garage/PreviousBike", "click Canvas/Garage/Buy");
        Assert.Contains("store: buy all_motorbikes: paid", Output);
        Assert.Equal(9, GameData.GetTotalBikesUnlocked());
        Assert.True(Active("Canvas/Garage/Next"));
        Assert.False(Active("Canvas/Garage/Buy"));
    }

    [Fact]
    public void Videos_BelowZeroNeverUnlock()
    {
        Launch();
        // Watching a video with 0 remaining drops the count to -1 and leaves bike 1 locked.
        GameData.SetBike_PrizeRemainingVideos(0);
        Play("click Canvas/MainMenu/Play", "click Canvas/Levels/Level1", "click Canvas/Garage/NextBike", "click Canvas/Garage/WatchVideo");
        Assert.Equal(-1, GameData.GetBike_PrizeRemainingVideos());
        Assert.Equal(0, GameData.GetBikeUnlockStatus(1));
    }

    [Fact]
    public void ControlType_OtherThanZeroOrOneChangesNothing()
    {
        Launch();
        // Control type 2 matches neither branch. The HUD buttons stay shown, the bike's button
        // flag stays off, the dropdown shows 0 and the stored value stays 2.
        GameData.SetMotorcycleControl(2);
        Load(1);
        Play("click Canvas/HUD/Pause");
        Assert.True(Active("Canvas/HUD/Buttons"));
        Assert.False(GameManager.Agent.PlayerBike.GetComponent<BikeControl>().EnableButtons);
        Assert.Equal(0, Get<UnityEngine.UI.Dropdown>("Canvas/Pause/Control").value);
        Assert.Equal(2, GameData.GetMotorcycleControl());
    }

    [Fact]
    public void Crash_IntoTrafficBreaksTheBike()
    {
        Ride(0);
        // The car's path is taken from Slot3's first child. Hitting it crashes the bike like a
        // wall does, with GAME OVER a second later.
        Play("hit Ride/Traffic/Group2/Slot3/" + Find("Ride/Traffic/Group2/Slot3").transform.GetChild(0).name, "wait 1");
        Assert.True(GameManager.Agent.PlayerBike.GetComponent<BikeControl>().crash);
        Assert.Equal("GAME OVER", Text("Canvas/GameOver/Header"));
    }

    [Fact]
    public void GameFinished_ActsOnceWhenVictoryAndCrashBothCome()
    {
        Ride(0);
        // A knockout win and a wall crash in the same ride must finish only once. The test expects
        // one counted ride, no coins added afterwards, one stored knockout and no lose sound.
        Play("hit Ride/Opponents/Opponent1", "hit Ride/Walls/WallLeft", "wait 1.5");
        int coins = GameData.GetTotalCoins();
        Play("click Canvas/GameOver/Home", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("MissionTimes"));
        Assert.Equal(coins, GameData.GetTotalCoins());
        Assert.Equal(1, GameData.GetTotalKnockouts());
        Assert.DoesNotContain("LoseSound", Output);
    }

    [Fact]
    public void GameFinished_ReportsOnlyTheHighestTierAndTruncatesDistance()
    {
        // Ride 29 is finished directly with 10 knockouts, 30 close calls and a distance of 3.5.
        // Only the highest tier of each achievement family is reported, and the max distance is
        // stored cut to 3, which shows as 300 distance coins.
        Ride(29);
        for (int i = 0; i < 30; i++)
        {
            if (i < 10)
                TempData.Agent.AddKnockoutsCount();
            TempData.Agent.AddCloseCallsCount();
        }
        TempData.Agent.SetDistance(3.5f);
        GameManager.Agent.GameFinished(0);
        Assert.Equal(new[] { "AroundTheWorld_Silver", "TheChampion_Silver", "Undeath_Gold" }, GameServicesManager.sAchievements.Keys);
        Assert.Equal(3, GameData.GetMaxDistance());
        Assert.Equal("300", Text("Canvas/GameOver/DistanceCoins"));
    }

    [Fact]
    public void RatePopup_ShowsWhenTheRidesBeforeAreAMultipleOfThree()
    {
        // Each case sets the stored ride count before a crash finishes the ride. The rate popup
        // shows when that count was 3 and stays hidden at 0 and 2.
        foreach (var (before, shown) in new[] { (0, false), (2, false), (3, true) })
        {
            Ride(0);
            PlayerPrefs.SetInt("MissionTimes", before);
            Play("hit Ride/Walls/WallLeft", "wait 1");
            Assert.Equal(shown, Active("Canvas/RatePopup"));
        }
    }
}
