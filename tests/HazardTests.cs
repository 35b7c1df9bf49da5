/*
 * Drives the car into each level's hazards and set pieces with scripted trigger, collide and key
 * commands. It checks what each piece does to the car, the camera, the run and to itself. Most
 * tests start in level one and move on with Drive, which jumps to a level the way the HUD's Next
 * button does, presses the up key and waits two seconds. Car and GameIsOver read the current
 * vehicle again on each call.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// The hazards and set pieces of the levels (job 13): what each does to the car or the run.
public class HazardTests : EngineTest
{
    static GameObject Car { get { return Vehicles.CurrentVehicleGO; } }
    static bool GameIsOver { get { return Vehicles.CurrentVehicleChassis.GameIsOver; } }

    /// <summary>
    /// GoToLevel lets go of the pedal before loading, so Drive presses it again once the new level
    /// is up.
    /// </summary>
    static void Drive(int level) { GoToLevel(level); Do("key up 1", "wait 2"); }

    [Fact]
    public void HazardsOfTheFirstLevelsActOnTheCar()
    {
        StartLevelOne();
        Do("key up 1", "wait 2", "trigger RedCoin Jeep(Clone)", "wait 1");
        Assert.Equal(490, PlayerPrefs.GetInt("Coins"));

        // Water must set the drag to 2 only while the car is inside. A trigger command ending in
        // Exit sends the leaving call, after which the drag read before entry must be back.
        Drive(3);
        float drag = Car.rigidbody.drag;
        Do("trigger Water Jeep(Clone)", "step");
        Assert.Equal(2f, Car.rigidbody.drag);
        Do("trigger Water Jeep(Clone) Exit", "step");
        Assert.Equal(drag, Car.rigidbody.drag);

        Drive(2);
        // Lava must take all four wheels, as the log shows, and end the run within three seconds.
        Do("trigger Lava Jeep(Clone)", "wait 3");
        Assert.True(Logged("WheelsToRemove: 4"));
        Assert.True(Vehicles.CurrentVehicleChassis.GameIsOver);
    }

    [Fact]
    public void SpikesVentsAndTheOilPumpEndTheRun()
    {
        StartLevelOne();
        Drive(4);
        // Until the trap fires, the spikes' collider is off, so RaiseCollision delivers no hit and
        // returns false.
        Assert.Contains("colliders BoxCollider (off)", Commands.Describe(Commands.Find("SpikeTrap/Spikes")));
        Assert.False(EngineHost.RaiseCollision(Commands.Find("SpikeTrap/Spikes"), Car));   // still under the road
        // The trigger must raise the spikes to y 1 within 1.5 seconds, while the message title
        // reads GO!. The hit after that ends the run.
        Do("trigger SpikeTrap Jeep(Clone)", "wait 1.5");
        Assert.Equal("GO!", Label("ClientMessage/Title"));
        Assert.Equal(1f, Commands.Find("SpikeTrap/Spikes").transform.position.y, 2);
        Do("collide SpikeTrap/Spikes Jeep(Clone)", "wait 4");
        Assert.True(GameIsOver);
        Do("collide SpikeTrap/Spikes Jeep(Clone)", "step");
        Assert.Equal(RigidbodyConstraints.None, Car.rigidbody.constraints);   // a second hit does not pin the wreck again

        Drive(8);
        Do("collide Vent1 CrashCollider", "wait 1");
        Assert.False(GameIsOver);   // a hanging vent spares the car
        // The chute trigger arms the vents: three seconds after it, the same collision that spared
        // the car before ends the run.
        Do("trigger ChuteTrigger Jeep(Clone)", "wait 3", "collide Vent1 CrashCollider", "wait 1");
        Assert.True(GameIsOver);
        Assert.True(Commands.Find("VentExplosion(Clone)").activeSelf);   // the copy spawned at the car goes off
        Assert.False(Commands.Find("ChuteTrigger/VentExplosion").activeSelf);
        Assert.True(Commands.Find("VentExplosion(Clone)/Flash").light.range < 10f * 0.5f);   // its light fades
        Drive(8);   // the vents squash the car again on the next run
        Do("trigger ChuteTrigger Jeep(Clone)", "wait 3", "collide Vent1 CrashCollider", "wait 1");
        Assert.True(GameIsOver);

        Drive(10);
        float crank = Commands.Find("OilPump/Crank").transform.eulerAngles.y;
        Do("collide OilPump Jeep(Clone)", "step");
        Assert.True(GameIsOver);
        // The crank turns by -30 degrees a second. eulerAngles stay within 0 to 360, so 360 is
        // added before the modulo: from 0.2 degrees, a 1/60 s frame gives 0.2 - 0.5 + 360 = 359.7.
        Assert.Equal((crank - 30f * Time.deltaTime + 360f) % 360f, Commands.Find("OilPump/Crank").transform.eulerAngles.y, 3);   // RotateWheel turns it
    }

    [Fact]
    public void SlideTableLavaAndCrashLandingEndTheRun()
    {
        StartLevelOne();
        Drive(5);
        // On Level 5 the car's shadow must sit exactly at the car's position.
        Assert.Equal(Car.transform.position, Commands.Find("CarShadow").transform.position);
        Do("trigger SlideTrigger Jeep(Clone)", "wait 5");
        // While it rides the slide table, the car is the table's child. Once both edge triggers
        // have fired, the car must be unparented and the run over.
        Assert.Same(Commands.Find("SlideTable").transform, Car.transform.parent);
        Do("trigger SlideStop Jeep(Clone)", "trigger SlideEdge SlideTable", "trigger SlideEdge Jeep(Clone)", "wait 2");   // the table's edge passes first
        Assert.Null(Car.transform.parent);
        Assert.True(GameIsOver);

        Drive(7);
        // Both lava textures scroll with time: LavaFlow at 0.1 a second on its material, LavaFall
        // at -0.05 a second on its shared material. At 10 s they read 1.0 and -0.5. The Describe
        // check wants LavaFall's x offset at 1.000.
        Assert.Equal(Time.time * 0.1f, Commands.Find("LavaFlow").renderer.material.mainTextureOffset.y, 3);
        Assert.Equal(-0.05f * Time.time, Commands.Find("LavaFall").renderer.sharedMaterial.mainTextureOffset.y, 3);
        Assert.Contains(" offset (1.000, ", Commands.Describe(Commands.Find("LavaFall")));

        Drive(20);
        // A crash landing on Level 20 must end the run within two seconds.
        Do("trigger CrashLanding Jeep(Clone)", "wait 2");
        Assert.True(GameIsOver);
    }

    [Fact]
    public void PiecesThatChangeHowTheCarDrives()
    {
        StartLevelOne();
        Do("key up 1", "wait 2", "key right 1");
        Vehicles.CurrentVehicleChassis.wheelColliders[0].enabled = false;   // the front-left wheel off a bump
        Vector3 spin = Car.rigidbody.angularVelocity;
        Do("wait 0.1", "key right 0");
        Assert.Equal(spin, Car.rigidbody.angularVelocity);   // three wheels still on the road: leaning does not turn it

        Drive(4);
        Do("trigger Mud Jeep(Clone)");
        // Mud must set the engine's accelerator to 0.6 and the chassis's brake to 0.2 in the
        // trigger call itself, with no step between.
        Assert.Equal(0.6f, Car.GetComponent<VehicleEngine>().accelerator);
        Assert.Equal(0.2f, Car.GetComponent<VehicleChassis>().brake);

        Drive(12);
        // Triggered, the lift must carry the car up to y 20 within five seconds, as its child.
        Do("trigger LiftTrigger Jeep(Clone)", "wait 5");
        Assert.Equal(20f, Commands.Find("Lift").transform.position.y, 1);
        Assert.Same(Commands.Find("Lift").transform, Car.transform.parent);
        Do("trigger LiftTrigger Jeep(Clone)", "wait 5");   // met again at the top
        Assert.Equal(0f, Commands.Find("Lift").transform.position.y, 1);   // it still goes back down

        Drive(15);
        // Hitting the log must set cancelCrash and turn the log into a physics body; Crate1 on
        // Level 16 must set the same flag.
        Do("collide Log Jeep(Clone)");
        Assert.True(Vehicles.CurrentVehicleChassis.cancelCrash);   // a crash now is let off
        Assert.False(Commands.Find("Log").rigidbody.isKinematic);

        Drive(16);
        Do("collide Crate1 Jeep(Clone)");
        Assert.True(Vehicles.CurrentVehicleChassis.cancelCrash);

        Drive(17);
        Assert.Equal(0f, Commands.Find("Ball").transform.position.z, 1);   // it waits on the track
        Do("collide Ball Jeep(Clone)", "wait 8");
        Assert.True(Commands.Find("Ball").rigidbody.velocity.x > 0f);   // it rolls after the car
    }

    [Fact]
    public void TheCarsSettingsReadTheSameOnACommaDecimalLocale()
    {
        // The culture is saved first and put back in finally, so de-DE does not reach later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // Booting with no seconds only registers the scenes and loads Loading, so the frames
            // that follow, where the settings are read, run under de-DE.
            Boot(seconds: 0);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // the device's own locale, once the player has set up its scenes
            Do("wait 40");
            // Under de-DE the point is a group separator, so a culture-dependent float.Parse of
            // "3.5" gives 35. The ratio must stay 3.5.
            Assert.Equal(3.5f, Vehicles.CurrentVehicleEngine.finalDriveRatio);   // "3.5" in the settings
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void SetPiecesFallMoveAndOpen()
    {
        StartLevelOne();
        Drive(6);
        Assert.False(Commands.Find("Avalanche/Boulder").rigidbody.isKinematic);   // set off two seconds in
        Assert.Equal(Car.transform.position, Commands.Find("Snowfall").transform.position);
        Do("collide Sled Jeep(Clone)");
        Assert.True(Commands.Find("SledStop").collider.enabled);

        Drive(8);
        // The roof collapse must hide the roof and show its dust within the trigger call itself.
        Do("trigger RoofCollapse Jeep(Clone)");
        Assert.False(Commands.Find("RoofCollapse/Roof").activeSelf);
        Assert.True(Commands.Find("RoofCollapse/Dust").activeSelf);

        Drive(9);
        // The bridge trigger must free Pillar4 and sink Block1 below y -1, and the elevator hit
        // drops the elevator. Its -6 is 3 m/s over the two-second wait, compared to whole metres.
        Do("trigger BridgeTrigger Jeep(Clone)", "collide Elevator Jeep(Clone)", "wait 2");
        Assert.False(Commands.Find("Pillar4").rigidbody.isKinematic);
        Assert.True(Commands.Find("Block1").transform.position.y < -1f);   // the bridge falls in
        Assert.Equal(-6f, Commands.Find("Elevator").transform.position.y, 0);   // dropped at 3 m/s

        Drive(11);
        Do("trigger HouseTrigger Jeep(Clone)", "trigger RockClearing Jeep(Clone)", "step");
        Assert.False(Commands.Find("Wall").rigidbody.isKinematic);
        Assert.False(Commands.Find("Boulder1").activeSelf);
        Transform light = Commands.Find("Searchlight").transform;
        // A dot product above 0.9999 between the light's forward and the unit vector to the roof
        // leaves about 0.8 degrees of error, so the searchlight must aim at the roof.
        Assert.True(Vector3.Dot(light.forward, (Commands.Find("HouseRoof").transform.position - light.position).normalized) > 0.9999f);

        Drive(13);
        // Three triggers, then one step: the seesaw must become a physics body, the conduit move
        // at 20 along x, and the ring door open to 5.3 degrees about x.
        Do("trigger SeeSawTrigger Jeep(Clone)", "trigger ConduitTrigger Jeep(Clone)", "trigger Ring Jeep(Clone)", "step");
        Assert.False(Commands.Find("SeeSaw").rigidbody.isKinematic);
        Assert.Equal(20f, Commands.Find("Conduit").rigidbody.velocity.x, 1);
        Assert.Equal(5.3f, Commands.Find("RingDoor").transform.localEulerAngles.x, 2);

        Drive(14);
        // No step follows these triggers, so the dust must be spawned and the exit collider
        // enabled within the trigger calls themselves.
        Do("trigger LoopWheel Jeep(Clone)", "trigger LoopEntry Jeep(Clone)", "trigger LoopTop Jeep(Clone)");
        Assert.NotNull(GameObject.Find("WheelDust(Clone)"));
        Assert.True(Commands.Find("LoopExit").collider.enabled);
    }

    [Fact]
    public void CameraZonesAndUpgradeGates()
    {
        StartLevelOne();
        Drive(4);
        Do("trigger CameraZoom Jeep(Clone)");
        // CameraZoom must set the follow camera's minimum distance to 12.
        Assert.Equal(12f, SmoothFollowVehicle.Instance.minimumDistance);

        Drive(12);
        float height = SmoothFollowVehicle.Instance.height;
        // CameraHigh must raise the camera to 10 while the car is inside, and leaving must restore
        // the height read before. A second pass must restore that same height again and not 10.
        Do("trigger CameraHigh Jeep(Clone)");
        Assert.Equal(10f, SmoothFollowVehicle.Instance.height);
        Do("trigger CameraHigh Jeep(Clone) Exit");
        Assert.Equal(height, SmoothFollowVehicle.Instance.height);
        Do("trigger CameraHigh Jeep(Clone)");   // driven through a second time
        Assert.Equal(10f, SmoothFollowVehicle.Instance.height);
        Do("trigger CameraHigh Jeep(Clone) Exit");
        Assert.Equal(height, SmoothFollowVehicle.Instance.height);
        Assert.Equal(170f, Commands.Find("WindVane").transform.eulerAngles.y, 1);

        Drive(6);   // the Jeep's first engine is under the 320 Nm Level 6 asks for
        // Three triggers from the Jeep's body must slow the car with a drag of 0.3 and show the
        // upgrade message.
        Do("trigger UpgradeGate Jeep(Clone)/Body", "trigger UpgradeGate Jeep(Clone)/Body", "trigger UpgradeGate Jeep(Clone)/Body", "step");
        Assert.Equal(0.3f, Car.rigidbody.drag);
        Assert.Equal("Upgrade your vehicle", Label("ClientMessage/Title"));

        PlayerPrefs.SetInt("LastActiveVehicle", 3);   // the fourth vehicle, picked in the showroom, passes Level 9's gate
        Drive(9);
        Assert.Equal("Buggy(Clone)", Car.name);
        float drag = Car.rigidbody.drag;
        // The Buggy passes five triggers with its drag unchanged and no message shown.
        for (int i = 0; i < 5; i++) Do("trigger UpgradeGate Buggy(Clone)/Body", "step");
        Assert.Equal(drag, Car.rigidbody.drag);
        Assert.False(ClientInteraction.Instance.ClientMessageRoot.activeInHierarchy);
    }

    [Fact]
    public void RollingOverEndsTheRunAndImpactParticlesGo()
    {
        Boot("DalraRix");
        Do("tap LevelEnabledItem(Clone)", "wait 30", "key up 1", "wait 2");
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), GameObject.Find("UI Root (2D)Hud").transform.localScale);   // 326 dpi
        Do("collide Jeep(Clone) Terrain");
        // A terrain hit must spawn impact particles under the car, and they must be gone 1.1
        // seconds later.
        Assert.NotNull(GameObject.Find("Jeep(Clone)/ImpactParticles(Clone)"));
        Do("wait 1.1");
        Assert.Null(GameObject.Find("Jeep(Clone)/ImpactParticles(Clone)"));

        Drive(10);   // unlike Toms4x4's side-scroller car, this one may roll
        Do("trigger Dynamite Jeep(Clone)", "wait 0.5");
        Assert.True(Commands.Find("Dynamite/Explosion").activeSelf);
        // The explosion sound must be playing on the GameEngine object, as Describe lists it.
        Assert.Contains("ExplotionSound (playing)", Commands.Describe(Commands.Find("GameEngine")));
        Do("wait 1.5");   // the roll has passed 30, and a second on the run has ended
        // The HUD's roll label shows GameEngine.GetRoll of the car's rotation cast to int, which
        // truncates toward zero: 31.7 shows 31, and -31.7 shows -31.
        Assert.Equal(((int)GameEngine.GetRoll(Car.transform.rotation)).ToString(), Label("HUD/Top/Roll"));
        Assert.True(Logged("WheelsToRemove: 0"));   // only the roll rule ends a run with no wheels lost
        Assert.True(GameIsOver);
    }
}
