/*
 * Drives the ride scene through the static Game helpers and checks what a player would see. Ride
 * starts a level. Play feeds a script of steps such as wait, tilt, touch, leave, hit, key and
 * click. The assertions then read scene objects, HUD text, recorded output lines and the TempData,
 * GameManager and GameData agents. Each test starts its own ride, so the state a test checks comes
 * from the steps played in that test. Several waits are split around a threshold, such as 0.8 then
 * 0.2 seconds, to show that an outcome is absent just before one second and present at it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The ride scene.
/// </summary>
public class RideJobsTests
{
    [Fact]
    public void RideSetup_PlacesBikeRiderCameraMissionAndEnvironment()
    {
        // Bike index 1 is expected to spawn as Bike2(Clone), with the black body and helmet
        // materials on both the rider and its ragdoll, which starts inactive.
        Ride(1, bike: 1);
        GameObject bike = Find("Bike2(Clone)");
        BikeAttributes parts = bike.GetComponent<BikeAttributes>();
        Assert.Equal("BodyBlack", parts.Rider.GetComponent<RiderTextureController>().mBody.material.name);
        Assert.Equal("HelmetBlack", parts.RiderRagdoll.GetComponent<RiderTextureController>().mHelmet.material.name);
        Assert.False(parts.RiderRagdoll.activeSelf);
        // The rider hangs under the sit point and uses the bike's own IK point objects, and the
        // animator's left-foot IK goal matches that point's z, so the rider's limbs follow the
        // bike.
        Assert.Same(parts.SitPointIK.transform, parts.Rider.transform.parent);
        Assert.Same(parts.IKPoints.leftFoot, parts.Rider.GetComponent<RiderAnimScript>().IKPoints.leftFoot);
        Assert.Equal(parts.IKPoints.leftFoot.position.z, parts.Rider.GetComponent<Animator>().ikPositions[(int)AvatarIKGoal.LeftFoot].z);
        BikeCamera camera = Get<BikeCamera>("Camera");
        Assert.True(camera.enabled);
        Assert.Same(bike.transform, camera.target);
        Assert.Same(parts.Rider.transform, camera.BikerMan);
        Assert.Same(bike.GetComponent<BikeControl>().bikeSetting.MainBody, parts.PlayerFracturedBike.transform.parent);
        // The mission text and the agent's target both ask for two close calls. The timer counts
        // down, so just after the start it already reads 00:59.
        Assert.Equal("Do 2 Perfect Close Calls", Text("Canvas/HUD/Mission"));
        Assert.StartsWith("00:59:", Text("Canvas/HUD/Timer"));
        Assert.Equal(2, TempData.Agent.TargetCloseCalls);
        // This level turns on the winter environment with snowfall and fog and keeps the city
        // environment off.
        Assert.True(Active("Ride/Winter") && Active("Ride/SnowFall") && RenderSettings.fog);
        Assert.False(Active("Ride/City"));
    }

    [Fact]
    public void Riding_DrivesSteersAndUpdatesTheHud()
    {
        Ride(0);
        // After three seconds the bike is 30 to 50 units along z. The distance label shows z /
        // 1000 with two decimals, so z = 42 gives 0.04. The score lies between 90 and 95.
        Play("wait 3");
        Vector3 at = GameManager.Agent.PlayerBike.transform.position;
        Assert.InRange(at.z, 30f, 50f);
        Assert.Equal((at.z / 1000).ToString("F2"), Text("Canvas/HUD/Distance"));
        Assert.Equal(TempData.Agent.GetScore().ToString(), Text("Canvas/HUD/Score"));
        Assert.InRange(TempData.Agent.GetScore(), 90, 95);
        Assert.StartsWith("00:56:", Text("Canvas/HUD/Timer"));
        // After a straight start, the recorded high speed equals the bike's current speed.
        Assert.Equal(GameManager.Agent.PlayerBike.GetComponent<BikeControl>().speed, TempData.Agent.GetHighSpeed());

        // A half tilt held for one second steers the bike to an x above 5.
        Play("tilt 0.5", "wait 1");
        Assert.True(GameManager.Agent.PlayerBike.transform.position.x > 5f);
    }

    [Fact]
    public void RoadRecycling_MovesTheSegmentBehindAheadAndWraps()
    {
        Ride(0);
        // Touching a segment's collider moves the segment behind it ahead, so the first touch of
        // Segment1 leaves Segment1 itself at z = 0.
        Play("touch Ride/Segments/Segment1/SegmentCollider");
        Assert.Equal(0f, Find("Ride/Segments/Segment1").transform.position.z);
        for (int i = 2; i <= 7; i++)
            Play($"touch Ride/Segments/Segment{i}/SegmentCollider");
        // Touching Segments 2 to 7 and then Segment1 again moves each of the seven 96-unit
        // segments on by 7 × 96 = 672, wrapping from Segment7 back to Segment1. Segment1 ends at
        // 672 and Segment7 at 672 + 6 × 96 = 1248.
        Play("touch Ride/Segments/Segment1/SegmentCollider");
        for (int i = 1; i <= 7; i++)
            Assert.Equal(672f + 96 * (i - 1), Find($"Ride/Segments/Segment{i}").transform.position.z);
        Assert.False(Get<BoxCollider>("Ride/Segments/Segment1/SegmentCollider").enabled);
        Assert.True(Get<BoxCollider>("Ride/Segments/Segment7/SegmentCollider").enabled);
    }

    [Fact]
    public void Traffic_FillsSlotsMovesAndLeapfrogsPassedGroups()
    {
        Ride(0);
        // Three groups of four slots each hold one car as their first child. All twelve cars carry
        // the Traffic tag and are distinct objects.
        GameObject[] cars = (from g in Enumerable.Range(1, 3) from s in Enumerable.Range(1, 4)
            select Find($"Ride/Traffic/Group{g}/Slot{s}").transform.GetChild(0).gameObject).ToArray();
        Assert.All(cars, car => Assert.Equal("Traffic", car.tag));
        Assert.Equal(12, cars.Distinct().Count());
        // The first car with the side-to-side movement component shows that weaving changes x
        // within a second. In that same second the whole traffic root moves about 20 units along
        // z.
        GameObject weaving = cars.First(car => car.GetComponent<TrafficLeftNRightMovement>());
        float x = weaving.transform.position.x;
        Play("wait 1");
        Assert.InRange(Find("Ride/Traffic").transform.position.z, 19f, 21f);
        Assert.NotEqual(x, weaving.transform.position.x);

        // After all three group colliders are touched, Group1 sits at local z 1000 and Group2 at
        // 1300. Group3 reaches 1600 only after Group1's collider is touched a second time, keeping
        // the groups 300 units apart.
        Play("touch Ride/Traffic/Group1/TrafficCollider", "touch Ride/Traffic/Group2/TrafficCollider", "touch Ride/Traffic/Group3/TrafficCollider");
        Assert.Equal(1000f, Find("Ride/Traffic/Group1").transform.localPosition.z);
        Assert.Equal(1300f, Find("Ride/Traffic/Group2").transform.localPosition.z);
        Play("touch Ride/Traffic/Group1/TrafficCollider");
        Assert.Equal(1600f, Find("Ride/Traffic/Group3").transform.localPosition.z);
    }

    [Fact]
    public void CloseCalls_CountOncePerVehicleForFiveSeconds()
    {
        Ride(0);
        // The leave step's path is built from Slot1's first child name, so it targets whichever
        // car filled that slot.
        string car = "Ride/Traffic/Group1/Slot1/" + Find("Ride/Traffic/Group1/Slot1").transform.GetChild(0).name;
        // Leaving the same car twice in a row counts one close call, plays one sound and fires one
        // popup trigger.
        Play("leave " + car, "leave " + car);
        Assert.Equal("1", Text("Canvas/HUD/CloseCalls"));
        Assert.Equal(1, Count("sound: CloseCallSound"));
        Assert.Equal(new[] { "Anim" }, Get<Animator>("Canvas/HUD/CloseCallsPopup").triggers);
        // After five seconds the same car counts again and the opponent counts too. After another
        // 5.5 seconds the car counts once more, giving 1 + 1 + 1 + 1 = 4.
        Play("wait 5", "leave " + car, "leave Ride/Opponents/Opponent2", "wait 5.5", "leave " + car);
        Assert.Equal(4, TempData.Agent.GetCloseCallsCount());
    }

    [Fact]
    public void Takedowns_KnockOutTheOpponentWhoComesBackTenSecondsLater()
    {
        Ride(1);
        // A hit swaps the opponent's rider and bike for a ragdoll clone and a fractured bike
        // clone. It also counts a knockout and plays the crash sound.
        Play("hit Ride/Opponents/Opponent1");
        Assert.Equal("1", Text("Canvas/HUD/Knockouts"));
        Assert.Contains("sound: CrashSound", Output);
        Assert.False(Active("Ride/Opponents/Opponent1/Rider") || Active("Ride/Opponents/Opponent1/Bike"));
        Assert.True(Active("Ride/Opponents/Opponent1/Opponent1Ragdoll(Clone)"));
        Assert.True(Active("Ride/Opponents/Opponent1/Opponent1FracturedBike(Clone)"));
        // A second hit while the opponent is down adds no knockout, and one second later Find no
        // longer returns the ragdoll clone.
        Play("hit Ride/Opponents/Opponent1", "wait 1");
        Assert.Equal(1, TempData.Agent.GetKnockoutsCount());
        Assert.Null(Find("Ride/Opponents/Opponent1/Opponent1Ragdoll(Clone)"));

        // Ten seconds after the first hit (1 + 9), the rider and bike are back and the ragdoll is
        // off. All of the opponent's box colliders are enabled again, and the ragdoll body shares
        // the rider's body material.
        Play("wait 9");
        Assert.True(Active("Ride/Opponents/Opponent1/Rider") && Active("Ride/Opponents/Opponent1/Bike"));
        Assert.False(Active("Ride/Opponents/Opponent1/Opponent1Ragdoll(Clone)"));
        Assert.All(Find("Ride/Opponents/Opponent1").GetComponents<BoxCollider>(), c => Assert.True(c.enabled));
        OpponentRiderTextureController looks = Get<OpponentRiderTextureController>("Ride/Opponents/Opponent1/Rider");
        Assert.Same(looks.mBody.material, Get<SkinnedMeshRenderer>("Ride/Opponents/Opponent1/Opponent1Ragdoll(Clone)/Body").material);
    }

    [Fact]
    public void KicksAndAttacks_FreeTheLimbFromIkUntilTheMoveEnds()
    {
        Ride(0);
        // For each key, the move triggers on the rider's animator and that limb's IK position and
        // rotation weights drop to 0. After one second the position weight is back at 1.
        Animator rider = GameManager.Agent.PlayerBike.GetComponent<BikeAttributes>().Rider.GetComponent<Animator>();
        foreach (var (key, move, limb) in new[] { ("Z", "KickLeft", AvatarIKGoal.LeftFoot), ("X", "KickRight", AvatarIKGoal.RightFoot),
            ("N", "AttackLeft", AvatarIKGoal.LeftHand), ("M", "AttackRight", AvatarIKGoal.RightHand) })
        {
            Play("key " + key);
            Assert.Equal(move, rider.triggers.Last());
            Assert.Equal(0f, rider.ikPositionWeights[(int)limb]);
            Assert.Equal(0f, rider.ikRotationWeights[(int)limb]);
            Play("wait 1");
            Assert.Equal(1f, rider.ikPositionWeights[(int)limb]);
        }
    }

    [Fact]
    public void Crash_BreaksTheBikeAndLosesTheRideASecondLater()
    {
        Ride(0);
        // After a second of riding, hitting the right wall turns off the rider, bike model and
        // collider. It unparents the ragdoll, shows the fractured bike and sets the crash flag.
        Play("wait 1", "hit Ride/Walls/WallRight");
        GameObject bike = GameManager.Agent.PlayerBike;
        BikeAttributes parts = bike.GetComponent<BikeAttributes>();
        Assert.False(parts.Rider.activeSelf || parts.PlayerBike.activeSelf || parts.PlayerBikeCollider.activeSelf);
        Assert.True(parts.RiderRagdoll.activeInHierarchy && parts.PlayerFracturedBike.activeInHierarchy);
        Assert.Null(parts.RiderRagdoll.transform.parent);
        Assert.Contains("sound: CrashSound", Output);
        Assert.True(bike.GetComponent<BikeControl>().crash);
        // The crashed bike stays at this z. The game-over screen is still hidden 0.8 seconds after
        // the crash and shows GAME OVER at 1.0 second.
        float z = bike.transform.position.z;
        Play("wait 0.8");
        Assert.Equal(z, bike.transform.position.z);
        Assert.False(Active("Canvas/GameOver"));
        Play("wait 0.2");
        Assert.Equal("GAME OVER", Text("Canvas/GameOver/Header"));
    }

    [Fact]
    public void PauseAndResume_FreezeTimeAndAudioAndShowTheRide()
    {
        Ride(0);
        // Pausing sets the time scale to 0 and pauses audio. The pause screen copies the score,
        // the high speed with no decimals and the timer from the HUD, and the copied score does
        // not change during a second of paused waiting.
        Play("wait 1", "click Canvas/HUD/Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Equal(Text("Canvas/HUD/Score"), Text("Canvas/Pause/Score"));
        Assert.Equal(TempData.Agent.GetHighSpeed().ToString("F0"), Text("Canvas/Pause/HighSpeed"));
        Assert.Equal(Text("Canvas/HUD/Timer"), Text("Canvas/Pause/Timer"));
        Play("wait 1");
        Assert.Equal(Text("Canvas/HUD/Score"), Text("Canvas/Pause/Score"));

        // Half a second after resuming, the HUD score has moved past the copy still shown on the
        // pause screen.
        Play("click Canvas/Pause/Resume", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause || Active("Canvas/Pause"));
        Assert.NotEqual(Text("Canvas/HUD/Score"), Text("Canvas/Pause/Score"));
    }

    [Fact]
    public void MissionWon_EndsAsVictoryWithPrizeRewardsAndReports()
    {
        Ride(0);
        GameData.SetTotalCoins(100);
        // Starting from 100 coins, a close call on Opponent2 plus a knockout of Opponent1 wins
        // this ride's mission within a second.
        Play("leave Ride/Opponents/Opponent2", "hit Ride/Opponents/Opponent1", "wait 1");
        Assert.Equal("VICTORY", Text("Canvas/GameOver/Header"));
        Assert.Equal("500", Text("Canvas/GameOver/RacePrize"));
        // The reward is the 500 race prize plus 10, the high speed cut to an int, and 10 more. A
        // high speed of 63.7 gives 500 + 10 + 63 + 10 = 583, added to the 100 coins already held.
        int reward = 500 + 10 + (int)TempData.Agent.GetHighSpeed() + 10;
        Assert.Equal(reward.ToString(), Text("Canvas/GameOver/TotalCoins"));
        Assert.Equal(100 + reward, GameData.GetTotalCoins());
        // Winning unlocks level index 1, stores the knockout and plays the win sound. It also
        // posts 1 to the Knockouts leaderboard and stops time.
        Assert.Equal(1, GameData.GetLevelUnlockStatus(1));
        Assert.Equal(1, GameData.GetTotalKnockouts());
        Assert.Contains("sound: WinSound", Output);
        Assert.Contains("services: leaderboard Knockouts score 1", Output);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TimeUp_EndsAsGameOverWithoutThePrize()
    {
        Ride(0);
        // With minutes set to 1, the HUD still reads 00:59 after 60.5 seconds. The ride ends
        // between 119.5 and 120.5 seconds as a loss, with no race prize and no unlock.
        TempData.Agent.minutes = 1;
        Play("wait 60.5");
        Assert.StartsWith("00:59:", Text("Canvas/HUD/Timer"));
        Play("wait 59");
        Assert.False(Active("Canvas/GameOver"));
        Play("wait 1");
        Assert.Equal("GAME OVER", Text("Canvas/GameOver/Header"));
        Assert.Equal("0", Text("Canvas/GameOver/RacePrize"));
        Assert.Contains("sound: LoseSound", Output);
        Assert.Equal(0, GameData.GetLevelUnlockStatus(1));
    }

    [Fact]
    public void AfterTheRide_HomeLevelsAndRestartLoadTheirSceneWithTimeRunning()
    {
        // Each button is tried from a fresh ride ended by a wall crash. Home and Levels load scene
        // 0 and show the menu or the level list, and Restart loads scene 1 with the HUD.
        foreach (var (button, scene, shown) in new[] { ("Home", 0, "Canvas/MainMenu"), ("Levels", 0, "Canvas/Levels"), ("Restart", 1, "Canvas/HUD") })
        {
            Ride(0);
            Play("hit Ride/Walls/WallLeft", "wait 1", "click Canvas/GameOver/" + button);
            // The loading screen shows at once with time running and audio unpaused, and the
            // chosen scene is active 0.1 seconds later.
            Assert.True(Active("Canvas/Loading"));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
            Play("wait 0.1");
            Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.True(Active(shown));
        }
    }
}
