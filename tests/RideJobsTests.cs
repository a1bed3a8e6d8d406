using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Jobs 15 to 26: the ride scene.
/// </summary>
public class RideJobsTests
{
    [Fact]
    public void RideSetup_PlacesBikeRiderCameraMissionAndEnvironment()
    {
        Ride(1, bike: 1);
        GameObject bike = Find("Bike2(Clone)");
        BikeAttributes parts = bike.GetComponent<BikeAttributes>();
        Assert.Equal("BodyBlack", parts.Rider.GetComponent<RiderTextureController>().mBody.material.name);
        Assert.Equal("HelmetBlack", parts.RiderRagdoll.GetComponent<RiderTextureController>().mHelmet.material.name);
        Assert.False(parts.RiderRagdoll.activeSelf);
        Assert.Same(parts.SitPointIK.transform, parts.Rider.transform.parent);
        Assert.Same(parts.IKPoints.leftFoot, parts.Rider.GetComponent<RiderAnimScript>().IKPoints.leftFoot);
        Assert.Equal(parts.IKPoints.leftFoot.position.z, parts.Rider.GetComponent<Animator>().ikPositions[(int)AvatarIKGoal.LeftFoot].z);
        BikeCamera camera = Get<BikeCamera>("Camera");
        Assert.True(camera.enabled);
        Assert.Same(bike.transform, camera.target);
        Assert.Same(parts.Rider.transform, camera.BikerMan);
        Assert.Same(bike.GetComponent<BikeControl>().bikeSetting.MainBody, parts.PlayerFracturedBike.transform.parent);
        Assert.Equal("Do 2 Perfect Close Calls", Text("Canvas/HUD/Mission"));
        Assert.StartsWith("00:59:", Text("Canvas/HUD/Timer"));
        Assert.Equal(2, TempData.Agent.TargetCloseCalls);
        Assert.True(Active("Ride/Winter") && Active("Ride/SnowFall") && RenderSettings.fog);
        Assert.False(Active("Ride/City"));
    }

    [Fact]
    public void Riding_DrivesSteersAndUpdatesTheHud()
    {
        Ride(0);
        Play("wait 3");
        Vector3 at = GameManager.Agent.PlayerBike.transform.position;
        Assert.InRange(at.z, 30f, 50f);
        Assert.Equal((at.z / 1000).ToString("F2"), Text("Canvas/HUD/Distance"));
        Assert.Equal(TempData.Agent.GetScore().ToString(), Text("Canvas/HUD/Score"));
        Assert.InRange(TempData.Agent.GetScore(), 90, 95);
        Assert.StartsWith("00:56:", Text("Canvas/HUD/Timer"));
        Assert.Equal(GameManager.Agent.PlayerBike.GetComponent<BikeControl>().speed, TempData.Agent.GetHighSpeed());

        Play("tilt 0.5", "wait 1");
        Assert.True(GameManager.Agent.PlayerBike.transform.position.x > 5f);
    }

    [Fact]
    public void RoadRecycling_MovesTheSegmentBehindAheadAndWraps()
    {
        Ride(0);
        Play("touch Ride/Segments/Segment1/SegmentCollider");
        Assert.Equal(0f, Find("Ride/Segments/Segment1").transform.position.z);
        for (int i = 2; i <= 7; i++)
            Play($"touch Ride/Segments/Segment{i}/SegmentCollider");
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
        GameObject[] cars = (from g in Enumerable.Range(1, 3) from s in Enumerable.Range(1, 4)
            select Find($"Ride/Traffic/Group{g}/Slot{s}").transform.GetChild(0).gameObject).ToArray();
        Assert.All(cars, car => Assert.Equal("Traffic", car.tag));
        Assert.Equal(12, cars.Distinct().Count());
        GameObject weaving = cars.First(car => car.GetComponent<TrafficLeftNRightMovement>());
        float x = weaving.transform.position.x;
        Play("wait 1");
        Assert.InRange(Find("Ride/Traffic").transform.position.z, 19f, 21f);
        Assert.NotEqual(x, weaving.transform.position.x);

        Play("touch Ride/Traffic/Group1/TrafficCollider", "touch Ride/Traffic/Group2/TrafficCollider", "touch Ride/Traffic/Group3/TrafficCollider");
        Assert.Equal(1000f, Find("Ride/Traffic/Group1").transform.localPosition.z);
        Assert.Equal(1300f, Find("Ride/Traffic/Group2").transform.localPosition.z);
        Play("touch Ride/Traffic/Group1/TrafficCollider");
        Assert.Equal(1600f, Find("Ride/Traffic/Group3").transform.localPosition.z);
    }
}
