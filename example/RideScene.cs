/*
 * Builds the ride scene's objects and wires them into its components' fields: GameManager,
 * LevelManager and TempData on the Game root, pooling managers for the road and traffic, crash
 * managers on the opponents, BikeControl and its parts on each bike, and the HUD, pause and
 * game-over panels. Like the menu builder, it runs while Awake is held back, so every field is set
 * before any component wakes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Scene 1: the ride. The chosen bike, riders and opponents' crash parts are prefabs under the
/// inactive Prefabs holder; the road, traffic, opponents and walls are under Ride.
/// </summary>
public static class RideScene
{
    /// <summary>
    /// Index k of both the body and the helmet material arrays is the same outfit.
    /// </summary>
    static readonly string[] Outfits = { "Red", "Black", "BlackRed", "Yellow", "White" };

    public static void Build()
    {
        GameObject services = Obj(null, "Services");
        services.AddComponent<AdManager>();
        services.AddComponent<GameServicesManager>();
        // Nothing under this inactive holder Awakes or Starts. A copy made by Instantiate becomes
        // a new root that keeps the original's own active flag, so copies of the bikes and the
        // rider come out active, while copies of the ragdoll and fractured-bike prefabs come out
        // inactive.
        Transform prefabs = Obj(null, "Prefabs", active: false).transform;
        // One material per outfit, from BodyRed to BodyWhite, and the same two arrays are shared
        // by every texture controller below.
        Material[] bodies = Outfits.Select(o => new Material { name = "Body" + o }).ToArray();
        Material[] helmets = Outfits.Select(o => new Material { name = "Helmet" + o }).ToArray();

        Transform audio = Obj(null, "Audio").transform;
        AudioManager sounds = audio.gameObject.AddComponent<AudioManager>();
        // A single CrashSound is shared by the player's destruction manager and both opponents'
        // crash managers.
        sounds.CrashSound = Add<AudioSource>(audio, "CrashSound");
        sounds.CloseCallSound = Add<AudioSource>(audio, "CloseCallSound");
        sounds.WinSound = Add<AudioSource>(audio, "WinSound");
        sounds.LoseSound = Add<AudioSource>(audio, "LoseSound");

        GameObject game = Obj(null, "Game");
        GameManager manager = game.AddComponent<GameManager>();
        TempData data = game.AddComponent<TempData>();
        LevelManager level = game.AddComponent<LevelManager>();
        game.AddComponent<VehicleDestructionManager>().crashSound = sounds.CrashSound;
        // A prize per level of 500 plus 100 per level index: level 0 pays 500 and level 29 pays
        // 3400, over 30 entries like the menu's level buttons.
        manager.RacePrize = Enumerable.Range(0, 30).Select(i => 500 + 100 * i).ToArray();

        Transform ride = Obj(null, "Ride").transform;
        // Two environments, City and Winter, with SnowFall kept as a separate object.
        manager.mEnvironments = new List<GameObject> { Obj(ride, "City"), Obj(ride, "Winter") };
        manager.mSnowFall = Obj(ride, "SnowFall");
        Transform walls = Obj(ride, "Walls").transform;
        // Side walls at x −12 and +12 are tagged Wall and have solid colliders, so a hit command
        // against them sends OnCollisionEnter.
        foreach (GameObject wall in new[] { Obj(walls, "WallLeft", -12), Obj(walls, "WallRight", 12) })
        {
            wall.tag = "Wall";
            wall.AddComponent<BoxCollider>();
        }

        Transform segments = Obj(ride, "Segments").transform;
        EnvironmentPoolingManager road = segments.gameObject.AddComponent<EnvironmentPoolingManager>();
        road.mSegments = new GameObject[7];
        road.mSegmentLength = new float[7];
        road.mSegmentCollider = new BoxCollider[7];
        for (int i = 0; i < 7; i++)
        {
            // A segment starts every 96 units, at z 0, 96 and so on up to 576; each records a
            // length of 64 and has a trigger child.
            road.mSegments[i] = Obj(segments, "Segment" + (i + 1), z: 96 * i);
            road.mSegmentLength[i] = 64;
            road.mSegmentCollider[i] = Trigger(road.mSegments[i].transform, "SegmentCollider");
        }
        // 96 × 7 = 672, the z distance covered by the seven spacings.
        road.UpcomingSegmentLength = 96 * 7;

        Transform traffic = Obj(ride, "Traffic").transform;
        TrafficPoolingManager cars = traffic.gameObject.AddComponent<TrafficPoolingManager>();
        cars.TrafficObj = traffic.gameObject;
        cars.TrafficGroups = new GameObject[3];
        cars.TrafficGroupsColliders = new BoxCollider[3];
        cars.Group1Vehicles = new List<GameObject>();
        cars.Group2Vehicles = new List<GameObject>();
        cars.Group3Vehicles = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // Groups sit at z 100, 400 and 700, each with a trigger and four slots at x −6, −2, 2
            // and 6.
            cars.TrafficGroups[i] = Obj(traffic, "Group" + (i + 1), z: 100 + 300 * i);
            cars.TrafficGroupsColliders[i] = Trigger(cars.TrafficGroups[i].transform, "TrafficCollider");
            for (int slot = 0; slot < 4; slot++)
                Obj(cars.TrafficGroups[i].transform, "Slot" + (slot + 1), -6 + 4 * slot);
        }
        // More vehicles than slots, since the last one in the list is never picked.
        Transform parked = Obj(ride, "ParkedTraffic", active: false).transform;
        // Fourteen cars in the inactive ParkedTraffic holder, all tagged Traffic.
        cars.TrafficVehicles = new List<GameObject>();
        for (int i = 0; i < 14; i++)
        {
            GameObject car = Obj(parked, "Car" + (i + 1));
            car.tag = "Traffic";
            car.AddComponent<BoxCollider>();
            // Each car has a solid collider and a trigger: Host.Contact takes the trigger for
            // touch and leave and the solid one for hit, so all three commands can reach a car.
            car.AddComponent<BoxCollider>().isTrigger = true;
            // Car1, Car5, Car9 and Car13 (i = 0, 4, 8 and 12) get TrafficLeftNRightMovement.
            if (i % 4 == 0)
                car.AddComponent<TrafficLeftNRightMovement>();
            cars.TrafficVehicles.Add(car);
        }

        Transform opponents = Obj(ride, "Opponents").transform;
        for (int i = 0; i < 2; i++)
        {
            // Opponent1 is placed at (−4, 0, 60) and Opponent2 at (4, 0, 140).
            Vector3 at = new Vector3(i == 0 ? -4 : 4, 0, 60 + 80 * i);
            GameObject opponent = Obj(opponents, "Opponent" + (i + 1), at.x, at.y, at.z);
            opponent.tag = "Opponent";
            opponent.AddComponent<BoxCollider>();
            // The same solid-plus-trigger pair as the cars, so touch, leave and hit all work on an
            // opponent.
            opponent.AddComponent<BoxCollider>().isTrigger = true;
            OpponentVehicleDestructionManager crash = opponent.AddComponent<OpponentVehicleDestructionManager>();
            // It starts disabled, so Host's Start, Update and LateUpdate pass it over until
            // something enables it.
            crash.enabled = false;
            crash.crashSound = sounds.CrashSound;
            crash.RiderMesh = Obj(opponent.transform, "Rider");
            crash.NormalBike = Obj(opponent.transform, "Bike");
            // These prefabs are inactive and sit at the opponent's position under Prefabs, which
            // is at the origin; a copy, placed at the original's world position, therefore appears
            // where the opponent stood.
            crash.RagdollPrefab = Obj(prefabs, opponent.name + "Ragdoll", at.x, at.y, at.z, false);
            crash.FracturedBikePrefab = Obj(prefabs, opponent.name + "FracturedBike", at.x, at.y, at.z, false);
            // The texture controller sits on the rider mesh and gets Body and Helmet renderers
            // both there and on the ragdoll prefab.
            OpponentRiderTextureController looks = crash.RiderMesh.AddComponent<OpponentRiderTextureController>();
            looks.mBodyMaterials = bodies;
            looks.mHelmetMaterials = helmets;
            (looks.mBody, looks.mHelmet) = Meshes(crash.RiderMesh.transform);
            (looks.mRagdollBody, looks.mRagdollHelmet) = Meshes(crash.RagdollPrefab.transform);
        }

        manager.mPlayerBikes = new List<GameObject>();
        manager.mPlayerFracturedBikes = new List<GameObject>();
        // Nine bikes, and index i lines up across mPlayerBikes, mPlayerFracturedBikes and the
        // menu's nine showcase bikes.
        for (int i = 0; i < 9; i++)
        {
            GameObject bike = Obj(prefabs, "Bike" + (i + 1));
            bike.AddComponent<Rigidbody>();
            GameObject body = Obj(bike.transform, "Body");
            // MainBody points at the Body child, and maxSteerAngle keeps its default of 45.
            bike.AddComponent<BikeControl>().bikeSetting = new BikeControl.BikeSetting { MainBody = body.transform };
            BikeAttributes parts = bike.AddComponent<BikeAttributes>();
            parts.PlayerBike = Obj(body.transform, "Mesh");
            parts.PlayerBikeCollider = Obj(bike.transform, "Collider");
            parts.PlayerBikeCollider.AddComponent<BoxCollider>();
            // SitPoint is 1 unit up; the hands are at height 1.1 and 0.6 forward, the feet at 0.4,
            // and left and right are mirrored in x.
            parts.SitPointIK = Obj(bike.transform, "SitPoint", 0, 1, 0);
            parts.IKPoints = new BikeAttributes.IKPointsClass
            {
                rightHand = Obj(bike.transform, "RightHand", 0.3f, 1.1f, 0.6f).transform,
                leftHand = Obj(bike.transform, "LeftHand", -0.3f, 1.1f, 0.6f).transform,
                rightFoot = Obj(bike.transform, "RightFoot", 0.2f, 0.4f, 0).transform,
                leftFoot = Obj(bike.transform, "LeftFoot", -0.2f, 0.4f, 0).transform
            };
            // The outfit index cycles from 0 to 4: Bike1 gets 0, Bike6 gets 0 again and Bike9 gets
            // 3.
            parts.TargetRiderTexture = (BikeAttributes.RiderTexture)(i % 5);
            bike.AddComponent<PlayerCollisionDetector>();
            bike.AddComponent<DistanceTracker>();
            manager.mPlayerBikes.Add(bike);
            // Fractured bikes lie inactive under Ride, not under Prefabs.
            manager.mPlayerFracturedBikes.Add(Obj(ride, "FracturedBike" + (i + 1), active: false));
        }

        // One rider serves every bike, so mPlayerRiders and mPlayerRidersRagdoll below hold one
        // entry each.
        GameObject rider = Obj(prefabs, "Rider");
        Animator moves = rider.AddComponent<Animator>();
        foreach (string move in new[] { "KickLeft", "KickRight", "AttackLeft", "AttackRight" })
            moves.clips[move] = (0.8f, "On" + move + "_End");
        rider.AddComponent<RiderAnimScript>();
        // The ragdoll prefab itself is inactive, so its copies start inactive too.
        GameObject ragdoll = Obj(prefabs, "RiderRagdoll", active: false);
        foreach (GameObject outfit in new[] { rider, ragdoll })
        {
            RiderTextureController looks = outfit.AddComponent<RiderTextureController>();
            looks.mBodyMaterials = bodies;
            looks.mHelmetMaterials = helmets;
            (looks.mBody, looks.mHelmet) = Meshes(outfit.transform);
        }
        manager.mPlayerRiders = new List<GameObject> { rider };
        manager.mPlayerRidersRagdoll = new List<GameObject> { ragdoll };

        manager.PlayerCamera = Obj(null, "Camera");
        // The follow camera starts disabled because its LateUpdate reads target and BikerMan,
        // which are unset here, and Host skips disabled behaviours.
        manager.PlayerCamera.AddComponent<BikeCamera>().enabled = false;

        Transform canvas = Obj(null, "Canvas").transform;
        Transform hud = Obj(canvas, "HUD").transform;
        HUDManager labels = hud.gameObject.AddComponent<HUDManager>();
        // The HUD texts start at 0.00 and 0, while the timer and mission labels start empty.
        labels.DistanceText = Label(hud, "Distance", "0.00");
        labels.CloseCallsText = Label(hud, "CloseCalls", "0");
        labels.KnockoutText = Label(hud, "Knockouts", "0");
        labels.ScoreText = Label(hud, "Score", "0");
        labels.TimerText = Label(hud, "Timer");
        // The mission label belongs to LevelManager but lives on the HUD.
        level.MissionSummaryText = Label(hud, "Mission");
        // Buttons holds plain Left and Right objects with no Button component.
        labels.ButtonsGUI = Obj(hud, "Buttons");
        Obj(labels.ButtonsGUI.transform, "Left");
        Obj(labels.ButtonsGUI.transform, "Right");
        Btn(hud, "Pause", manager.PauseGame);
        // TempData gets the two popup animators that live on the HUD.
        data.CloseCallsAnim = Add<Animator>(hud, "CloseCallsPopup");
        data.KnockOutAnim = Add<Animator>(hud, "KnockoutPopup");

        // The assignment inside the parentheses stores the inactive Pause panel in GameManager and
        // also yields it as the parent for the children below.
        Transform pause = (manager.PauseHUD = Obj(canvas, "Pause", active: false)).transform;
        manager.ScoreText = Label(pause, "Score");
        manager.DistanceText = Label(pause, "Distance");
        manager.NearPassText = Label(pause, "NearPass");
        manager.HighSpeedText = Label(pause, "HighSpeed");
        manager.TakedownsText = Label(pause, "Takedowns");
        manager.TimerText = Label(pause, "Timer");
        Btn(pause, "Resume", manager.ResumeGame);
        Btn(pause, "Home", manager.OnHome);
        Btn(pause, "Restart", manager.OnRestartGame);
        // The pause panel's settings block has no Reset button, unlike the menu's.
        Settings(pause.gameObject, false);

        // The GameOver panel is built the same way, starting inactive, with a count text and a
        // coins text for each scored item.
        Transform over = (manager.GameOverHUD = Obj(canvas, "GameOver", active: false)).transform;
        manager.GameOver_Header = Label(over, "Header");
        manager.GameOver_RacePrizeText = Label(over, "RacePrize");
        manager.GameOver_DistanceText = Label(over, "Distance");
        manager.GameOver_NearPassText = Label(over, "NearPass");
        manager.GameOver_HighSpeedText = Label(over, "HighSpeed");
        manager.GameOver_TakedownsText = Label(over, "Takedowns");
        manager.GameOver_DistanceText_Coins = Label(over, "DistanceCoins");
        manager.GameOver_NearPassText_Coins = Label(over, "NearPassCoins");
        manager.GameOver_HighSpeedText_Coins = Label(over, "HighSpeedCoins");
        manager.GameOver_TakedownsText_Coins = Label(over, "TakedownsCoins");
        manager.GameOver_TotalCoinsText_Coins = Label(over, "TotalCoins");
        Btn(over, "Home", manager.OnHome);
        Btn(over, "Levels", manager.OnLevels);
        Btn(over, "Restart", manager.OnRestartGame);
        Btn(over, "Rate", manager.OnRateGame);
        Btn(over, "MoreGames", manager.OnMoreGames);
        // The rate popup starts inactive with its Close button plus a Rate button.
        manager.RatePopup = Popup(canvas, "RatePopup");
        Btn(manager.RatePopup.transform, "Rate", manager.OnRateGame);
        manager.LoadingBG = Obj(canvas, "Loading", active: false);
    }

    /// <summary>
    /// Makes a child box collider set as a trigger, used for the segment and traffic-group markers.
    /// </summary>
    static BoxCollider Trigger(Transform parent, string name)
    {
        BoxCollider trigger = Add<BoxCollider>(parent, name);
        trigger.isTrigger = true;
        return trigger;
    }

    /// <summary>
    /// Adds two children to the given object: Body with a SkinnedMeshRenderer and Helmet with a
    /// MeshRenderer.
    /// </summary>
    static (SkinnedMeshRenderer, MeshRenderer) Meshes(Transform rider) => (Add<SkinnedMeshRenderer>(rider, "Body"), Add<MeshRenderer>(rider, "Helmet"));
}
