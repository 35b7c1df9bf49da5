// Builds the set pieces of Levels 4 to 20, a few to a level, each a trigger or a body on the track at
// a distance from the start, with what its script looks up; and the roll and pitch gauges of every
// level's HUD. Bodies stand still (kinematic) until their script lets them go; a part that gravity
// would pull down once let go is given that fall as its velocity, since the stand-in has no gravity.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void BuildLevelPieces(int n)
    {
        // UpgradeNeeded holds back an under-powered car in the levels its code names; it talks to
        // Toms4x4's Hud.
        if (Variant == GameBehaviour.enumGameName.Toms4x4 && Array.IndexOf(new[] { 5, 6, 7, 9, 15, 16, 17, 18, 19 }, n) >= 0)
            Trigger("UpgradeGate", 100f, typeof(UpgradeNeeded));
        switch (n)
        {
            case 4:   // spikes rising from the road, a mud patch, the camera pulled back
                ActivateSpikes trap = Trigger("SpikeTrap", 60f, typeof(ActivateSpikes)).GetComponent<ActivateSpikes>();
                trap.spikes = At(Obj("Spikes", trap.transform, typeof(BoxCollider), typeof(SpikeObsticleGameOver)), 65f, -2f);
                (trap.spikeCollider = trap.spikes.collider).enabled = false;
                Trigger("Mud", 120f, typeof(SpeedReduction));
                Trigger("CameraZoom", 150f, typeof(AdjustCameradistance)).GetComponent<AdjustCameradistance>().newCameraDistance = 12f;
                break;
            case 5:   // a table that carries the car along; driving off its end is the end
                SlideTrigger slide = Trigger("SlideTrigger", 80f, typeof(SlideTrigger)).GetComponent<SlideTrigger>();
                slide.SlideTable = Body("SlideTable", 80f, 0f);
                slide.Xposition = 130f;
                Trigger("SlideStop", 130f, typeof(RestoreCenterOfGravity));
                Trigger("SlideEdge", 140f, typeof(SlideTableGameOver));
                Obj("CarShadow", null, typeof(Shadowfollow));
                break;
            case 6:   // an avalanche set off two seconds in, snow over the car, a sled stop
                At(Obj("AvalancheStarter", Avalanche(150f).transform, typeof(BoxCollider), typeof(AvalancheActivater)), 150f, 1f).layer = 8;
                Obj("Snowfall", null, typeof(ParticleEmitter), typeof(SnowFollowCar));
                GameObject sledStop = At(Obj("SledStop", null, typeof(BoxCollider)), 205f, 0f);
                sledStop.collider.enabled = false;
                Body("Sled", 200f, 0f, typeof(SledBlocker)).GetComponent<SledBlocker>().sledBlocker = sledStop;
                break;
            case 7:   // a lava flow: its texture runs and glows; touching it is the end
                Trigger("LavaFlow", 180f, typeof(MeshRenderer), typeof(LavaTextureAnimation), typeof(GameOver)).GetComponent<LavaTextureAnimation>().YOffSetSpeed = 0.1f;
                GameObject fall = Obj("LavaFall", null, typeof(MeshRenderer), typeof(LavaScript));
                fall.GetComponent<LavaScript>().lavaFlow = fall.renderer.material;   // the renderer's own copy, as the billboard's pass leaves it
                GameObject glow = Obj("LavaGlow", null, typeof(MeshRenderer), typeof(LavaScripting));
                glow.GetComponent<LavaScripting>().LavaMaterial = glow.renderer.material;
                break;
            case 8:   // a mine: the chute door opens and its vents drop on the car; the roof caves in
                SchuttDoorTrigger chute = Trigger("ChuteTrigger", 90f, typeof(SchuttDoorTrigger)).GetComponent<SchuttDoorTrigger>();
                chute.schuttDoorOpen = Body("ChuteDoor", 95f, 4f).rigidbody;
                GameObject blast = Explosion("VentExplosion", chute.transform);
                chute.vent1 = Falling(Body("Vent1", 97f, 6f, typeof(CarSquash)));
                chute.vent2 = Falling(Body("Vent2", 99f, 6f, typeof(CarSquash)));
                chute.vent1.GetComponent<CarSquash>().explosion = chute.vent2.GetComponent<CarSquash>().explosion = blast;
                ParticleTrigger roof = Trigger("RoofCollapse", 150f, typeof(ParticleTrigger)).GetComponent<ParticleTrigger>();
                (roof.Dust = Obj("Dust", roof.transform, typeof(ParticleEmitter))).SetActive(false);
                (roof.RoofParts = Obj("RoofParts", roof.transform)).SetActive(false);
                roof.Roof = Obj("Roof", roof.transform, typeof(MeshRenderer));
                Clip("MetalCrash", 2f);
                break;
            case 9:   // a bridge that shakes and falls in, an elevator that drops
                ColapsingPlatform bridge = Trigger("BridgeTrigger", 120f, typeof(ColapsingPlatform)).GetComponent<ColapsingPlatform>();
                bridge.timeToTrigger = 1f;
                bridge.blockOne = Falling(Body("Block1", 122f, 0f)).gameObject;
                bridge.blocktwo = Falling(Body("Block2", 126f, 0f)).gameObject;
                bridge.blockThree = Falling(Body("Block3", 130f, 0f)).gameObject;
                bridge.pillarOne = Body("Pillar1", 120f, -3f);
                bridge.pillarTwo = Body("Pillar2", 124f, -3f);
                bridge.pillarThree = Body("Pillar3", 128f, -3f);
                bridge.pillarFour = Body("Pillar4", 132f, -3f);
                Falling(Body("Elevator", 200f, 0f, typeof(ElevatorFall)));
                break;
            case 10:   // an oil pump whose rocker kills at speed, dynamite that throws the car over
                Transform pump = At(Obj("OilPump", null, typeof(BoxCollider)), 100f, 2f).transform;
                GameObject head = Obj("Head", Obj("Beam", Obj("Frame", pump).transform).transform, typeof(BoxCollider));
                Obj("RockerHead", head.transform, typeof(OilRockerTrigger)).GetComponent<OilRockerTrigger>().Head = head;
                Obj("Crank", pump, typeof(RotateWheel));
                SpecialExplosionTrigger dynamite = Trigger("Dynamite", 180f, typeof(SpecialExplosionTrigger)).GetComponent<SpecialExplosionTrigger>();
                dynamite.Explotion = Explosion("Explosion", dynamite.transform);
                dynamite.ForceX = -30000f;
                dynamite.TorqueX = 150000f;
                dynamite.TorqueZ = 150000f;
                break;
            case 11:   // a house that falls over, rocks cleared from the road, a searchlight on the house
                HouseFalling house = Trigger("HouseTrigger", 110f, typeof(HouseFalling)).GetComponent<HouseFalling>();
                house.housePieces = new[] { Body("Wall", 115f, 2f), Body("HouseRoof", 115f, 5f) };
                house.zForce = 20000f;
                RocksDestroy clearing = Trigger("RockClearing", 160f, typeof(RocksDestroy)).GetComponent<RocksDestroy>();
                clearing.ObjectsToDestroy = new[] { Body("Boulder1", 170f, 1f), Body("Boulder2", 172f, 1f) };
                Obj("Searchlight", null, typeof(Light), typeof(LookAt)).GetComponent<LookAt>().LookAtTarget = house.housePieces[1].transform;
                break;
            case 12:   // a lift that carries the car up and back, a high camera zone, a wind vane
                BasePlatformAnimation lift = Trigger("LiftTrigger", 90f, typeof(BasePlatformAnimation)).GetComponent<BasePlatformAnimation>();
                lift.Sliderplatform = Body("Lift", 90f, 0f);
                lift.targetPosition = At(Obj("LiftTop"), 90f, 20f).transform;
                lift.duration = 3f;
                cameraHeightCollider high = Trigger("CameraHigh", 150f, typeof(cameraHeightCollider)).GetComponent<cameraHeightCollider>();
                high.newCameraHeight = 10f;
                high.minimuCameraDistance = 15f;
                Obj("WindVane", null, typeof(LockRotation));
                break;
            case 13:   // a see-saw on a pyramid, a conduit that slides off, a ring that opens a door
                Trigger("SeeSawTrigger", 80f, typeof(PyramidSeeSawActivator)).GetComponent<PyramidSeeSawActivator>().pyramidSeeSaw = Body("SeeSaw", 85f, 3f);
                Trigger("ConduitTrigger", 140f, typeof(SlidingConduit)).GetComponent<SlidingConduit>().conduit = Body("Conduit", 145f, 4f).rigidbody;
                Trigger("Ring", 200f, typeof(RingBehavior)).GetComponent<RingBehavior>().Door = At(Obj("RingDoor"), 210f, 0f);
                break;
            case 14:   // a turning loop wheel that raises dust where it is hit; the loop's exit closes behind the car
                GameObject wheel = Body("LoopWheel", 100f, 5f, typeof(RotatingLoopWheel), typeof(RotatingWheelSound));
                wheel.collider.isTrigger = true;
                wheel.rigidbody.isKinematic = false;
                wheel.rigidbody.constraints = RigidbodyConstraints.FreezePosition;   // held on its axle
                wheel.GetComponent<RotatingWheelSound>().DustPrefab = Prefab("WheelDust", () => Part("WheelDust", Prefabs, typeof(ParticleEmitter), typeof(DestroyAfterTime)));
                GameObject exit = At(Obj("LoopExit", null, typeof(BoxCollider), typeof(ActivateColliderBasedOnTriggers)), 120f, 1f);
                exit.collider.enabled = false;
                Trigger("LoopEntry", 95f, typeof(TriggerParent)).transform.SetParent(exit.transform, true);
                Trigger("LoopTop", 110f, typeof(TriggerParent)).transform.SetParent(exit.transform, true);
                Clip("WheelCollideSoundLight", 0.5f);
                break;
            case 15:   // a log the car shoves along instead of crashing
                Body("Log", 140f, 0f, typeof(SlowDownObsticle));
                break;
            case 16:   // crates that knock about without ending the run
                for (int i = 0; i < 3; i++) Body("Crate" + (i + 1), 140f + 2f * i, 1f, typeof(BoxBehaviour)).rigidbody.isKinematic = false;
                Clip("BoxSound", 0.5f);
                break;
            case 17:   // a ball that rolls after the car once the car has hit it
                GameObject ball = Body("Ball", 60f, 1f, typeof(DynamicProjectile));
                ball.rigidbody.isKinematic = false;
                ball.rigidbody.mass = 10f;
                ball.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;   // the ground holds it
                break;
            case 20:   // a jump that ends in a crash landing
                Trigger("CrashLanding", 220f, typeof(CrashLand));
                break;
        }
    }

    /// The HUD's roll and pitch gauges: each turns with the car and prints its angle.
    static void Gauges(Transform top)
    {
        foreach (var axis in new[] { VehicleRollPitchYaw.enumUseTargetRotation.x, VehicleRollPitchYaw.enumUseTargetRotation.z })
        {
            string name = axis == VehicleRollPitchYaw.enumUseTargetRotation.x ? "Pitch" : "Roll";
            VehicleRollPitchYaw gauge = Obj(name + "Gauge", top, typeof(VehicleRollPitchYaw)).GetComponent<VehicleRollPitchYaw>();
            gauge.UseTargetRotation = axis;
            gauge.indicatorText = Label(name, top);
        }
    }

    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// A body standing still on the track (kinematic, with a box collider) at (x, y).
    static GameObject Body(string name, float x, float y, params Type[] scripts)
    {
        GameObject go = At(Obj(name, null, typeof(BoxCollider), typeof(Rigidbody)), x, y);
        go.rigidbody.isKinematic = true;
        foreach (Type script in scripts) go.AddComponent(script);
        return go;
    }

    /// A hanging part: once let go it drops at 3 m/s, as gravity would pull it.
    static Rigidbody Falling(GameObject go)
    {
        go.rigidbody.velocity = Vector3.down * 3f;
        return go.rigidbody;
    }

    /// An explosion, off until set off, with a flash of light that fades.
    static GameObject Explosion(string name, Transform parent)
    {
        GameObject blast = Obj(name, parent, typeof(ParticleEmitter));
        Obj("Flash", blast.transform, typeof(Light), typeof(LightFade));
        blast.SetActive(false);
        return blast;
    }

    /// Adds a clip to the level's sound bank.
    static void Clip(string name, float length)
    {
        SoundsForThisLevel bank = GameObject.Find("SoundsForThisLevel").GetComponent<SoundsForThisLevel>();
        bank.AllSoundsForLevel = new List<AudioClip>(bank.AllSoundsForLevel) { new AudioClip(name, length) }.ToArray();
    }
}
