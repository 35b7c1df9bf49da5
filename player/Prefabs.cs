// Builds the prefabs the persistent objects hold: the vehicles, engines, gearboxes, chains and particles of Vehicles, the benchmark cube, the VisualTAP billboard.
using System;
using UnityEngine;

public static partial class Scenes
{
    static GameObject prefabRoot;

    /// The inactive root, kept across scene loads, that holds every prefab: nothing under it wakes
    /// or is found, and Instantiate makes active copies of it. Built once, reused after a restart.
    public static Transform Prefabs
    {
        get
        {
            if (prefabRoot == null)
            {
                prefabRoot = new GameObject("Prefabs");
                prefabRoot.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(prefabRoot);
            }
            return prefabRoot.transform;
        }
    }

    /// The prefab of this name under Prefabs; build makes it the first time it is asked for.
    public static GameObject Prefab(string name, Func<GameObject> build)
    {
        Transform found = Prefabs.Find(name);
        return found != null ? found.gameObject : build();
    }

    /// A part of a prefab: parented first and then given its components, so no script of it wakes.
    public static GameObject Part(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // ---- Vehicles -------------------------------------------------------------------------------

    /// The vehicles in the order of the settings' "Vehicles" block, with their engines' torque at
    /// 5000 rpm for engines 1 to 3 (UpgradeNeeded compares it with 320 to 795; the menu's chart
    /// tops at 800).
    static readonly string[] VehicleNames = { "Jeep", "Pickup", "Monster", "Buggy", "Truck", "Rally", "Racer" };
    static readonly float[,] EngineTorque = { { 300f, 420f, 560f }, { 360f, 500f, 680f }, { 460f, 640f, 800f },
        { 500f, 660f, 800f }, { 540f, 690f, 800f }, { 580f, 720f, 800f }, { 620f, 750f, 800f } };

    /// Gives the Vehicles script its prefab lists: a vehicle, three engines and three gearboxes
    /// for each vehicle, the menu's engine and gearbox, the two lock chains and the particles.
    public static void SetUpVehicles(Vehicles vehicles)
    {
        int count = VehicleNames.Length;
        vehicles.VehiclesList = new GameObject[count];
        vehicles.VehicleEngine1 = new GameObject[count];
        vehicles.VehicleEngine2 = new GameObject[count];
        vehicles.VehicleEngine3 = new GameObject[count];
        vehicles.VehicleTransmission1 = new GameObject[count];
        vehicles.VehicleTransmission2 = new GameObject[count];
        vehicles.VehicleTransmission3 = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            vehicles.VehiclesList[i] = VehiclePrefab(i);
            vehicles.VehicleEngine1[i] = EnginePrefab(i, 1);
            vehicles.VehicleEngine2[i] = EnginePrefab(i, 2);
            vehicles.VehicleEngine3[i] = EnginePrefab(i, 3);
            vehicles.VehicleTransmission1[i] = GearboxPrefab(i, 1);
            vehicles.VehicleTransmission2[i] = GearboxPrefab(i, 2);
            vehicles.VehicleTransmission3[i] = GearboxPrefab(i, 3);
        }
        vehicles.MenuEngine = Prefab("MenuEngine", () => SpareEngine("MenuEngine", 250f));
        vehicles.MenuGearBox = Prefab("MenuGearBox", () => SpareGearbox("MenuGearBox", 1f));
        vehicles.Chain1 = Prefab("Chain1", () => Chain("Chain1"));
        vehicles.Chain2 = Prefab("Chain2", () => Chain("Chain2"));
        vehicles.DustParticles = Prefab("DustParticles", () => Part("DustParticles", Prefabs, typeof(ParticleEmitter)));
        vehicles.SnowParticles = Prefab("SnowParticles", () => Part("SnowParticles", Prefabs, typeof(ParticleEmitter)));
    }

    /// The vehicle of the given index (0 Jeep to 6 Racer), as Vehicles, Menu, Hud,
    /// CameraBehaviour, LevelBehavior and EndCollider use its copies: a Rigidbody body on layer 8
    /// ("Car") with its engine sound, VehicleChassis (four wheel transforms front left, front
    /// right, rear left, rear right, and four wheel colliders that its Start replaces), VehicleEngine,
    /// EngineAudio, VehicleAutoTransmission and VehicleControl (with the brake light); children
    /// Body/Hull 0 (MeshCollider), CameraTarget, crashcolliders (CrashCollider, removed in the menu).
    public static GameObject VehiclePrefab(int index)
    {
        string name = VehicleNames[index];
        return Prefab(name, () =>
        {
            float size = 1f + 0.1f * index;
            GameObject car = Part(name, Prefabs, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
            car.layer = 8;
            car.rigidbody.mass = 1500f;
            car.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f) * size;
            AudioSource engineSound = car.audio;
            engineSound.clip = new AudioClip(name + "Engine", 2f);
            engineSound.loop = true;

            GameObject hull = Part("Hull 0", Part("Body", car.transform).transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
            hull.layer = 8;
            hull.transform.localPosition = new Vector3(0f, 0.5f, 0f) * size;

            string[] wheelNames = { "FL", "FR", "RL", "RR" };   // WaterBehaviour finds the wheels by these names
            var wheels = new Transform[4];
            var wheelColliders = new WheelCollider[4];
            for (int i = 0; i < 4; i++)
            {
                Vector3 at = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, -0.3f, i < 2 ? 1.4f : -1.4f) * size;
                wheels[i] = Part(wheelNames[i], car.transform, typeof(MeshFilter), typeof(MeshRenderer)).transform;
                wheels[i].localPosition = at;
                wheelColliders[i] = Part(wheelNames[i] + "Collider", car.transform, typeof(WheelCollider)).GetComponent<WheelCollider>();
                wheelColliders[i].transform.localPosition = at;
            }

            Part("CameraTarget", car.transform).transform.localPosition = new Vector3(0f, 1.5f, 0f) * size;
            GameObject crash = Part("CrashCollider", Part("crashcolliders", car.transform).transform, typeof(BoxCollider), typeof(CrashCollider));
            crash.GetComponent<BoxCollider>().isTrigger = true;
            crash.transform.localPosition = new Vector3(0f, 1.2f, 0f) * size;
            GameObject brakeLight = Part("BreakLight", car.transform, typeof(Light));
            brakeLight.light.color = Color.red;
            brakeLight.transform.localPosition = new Vector3(0f, 0.6f, -2f) * size;
            brakeLight.SetActive(false);

            VehicleChassis chassis = car.AddComponent<VehicleChassis>();
            chassis.wheelTransforms = wheels;
            chassis.wheelColliders = wheelColliders;
            chassis.frontWheelRadius = chassis.rearWheelRadius = 0.45f * size;
            VehicleEngine engine = car.AddComponent<VehicleEngine>();
            engine.torqueCurve = TorqueCurve(EngineTorque[index, 0]);
            engine.gearRatios = GearRatios(1f);
            car.AddComponent<EngineAudio>().engineSound = engineSound;
            car.AddComponent<VehicleAutoTransmission>();
            VehicleControl control = car.AddComponent<VehicleControl>();
            control.BreakLight = brakeLight;
            control.speedDampening = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(100f, 0.5f));
            return car;
        });
    }

    /// Engine upgrade number (1 to 3) of a vehicle: a SpareEngine holding its torque curve.
    static GameObject EnginePrefab(int vehicle, int number)
    {
        string name = "Engine" + VehicleNames[vehicle] + number;
        return Prefab(name, () => SpareEngine(name, EngineTorque[vehicle, number - 1]));
    }

    /// Gearbox upgrade number (1 to 3) of a vehicle: a SpareGearbox, each number a little shorter.
    static GameObject GearboxPrefab(int vehicle, int number)
    {
        string name = "Transmission" + VehicleNames[vehicle] + number;
        return Prefab(name, () => SpareGearbox(name, 1f + 0.1f * (number - 1)));
    }

    static GameObject SpareEngine(string name, float torqueAt5000)
    {
        GameObject go = Part(name, Prefabs, typeof(SpareEngine));
        go.GetComponent<SpareEngine>().torqueCurve = TorqueCurve(torqueAt5000);
        return go;
    }

    static GameObject SpareGearbox(string name, float scale)
    {
        GameObject go = Part(name, Prefabs, typeof(SpareGearbox));
        go.GetComponent<SpareGearbox>().gearRatios = GearRatios(scale);
        return go;
    }

    /// Torque (Nm) over engine revs (rpm), peaking at 5000.
    static AnimationCurve TorqueCurve(float peak)
    {
        var curve = new AnimationCurve();
        curve.AddKey(0f, 0.4f * peak);
        curve.AddKey(1000f, 0.6f * peak);
        curve.AddKey(3000f, 0.9f * peak);
        curve.AddKey(5000f, peak);
        curve.AddKey(6000f, 0.8f * peak);
        return curve;
    }

    /// Gear ratio by VehicleEngine.gearIndex: -1 reverse (positive, as the accelerator's sign
    /// gives the direction), 0 neutral, then gears 1 to 6.
    static AnimationCurve GearRatios(float scale)
    {
        float[] ratios = { 3.5f, 0f, 3.5f, 2.3f, 1.6f, 1.2f, 1f, 0.9f };
        var keys = new Keyframe[ratios.Length];
        for (int i = 0; i < ratios.Length; i++) keys[i] = new Keyframe(i - 1, i == 1 ? 0f : ratios[i] * scale);
        return new AnimationCurve(keys);
    }

    /// A lock chain laid over a vehicle the player has not bought: its links gather under
    /// "<name>s_Rope", each link a body with a joint and a "ChainLink(Clone)" mesh, as
    /// Vehicles.LockChainAfterDelay finds and settles them.
    static GameObject Chain(string name)
    {
        GameObject chain = Part(name, Prefabs);
        Transform rope = Part(name + "s_Rope", chain.transform).transform;
        for (int i = 0; i < 6; i++)
        {
            GameObject link = Part("Link" + i, rope, typeof(BoxCollider), typeof(CharacterJoint), typeof(Rigidbody));
            link.transform.localPosition = new Vector3(0f, 1.5f, -1.5f + 0.6f * i);
            link.rigidbody.isKinematic = true;
            Part("ChainLink(Clone)", link.transform, typeof(MeshFilter), typeof(MeshRenderer));
        }
        return chain;
    }

    // ---- Loading and advertising ------------------------------------------------------------------

    /// The cube the Loading benchmark copies until the frame rate falls: a body, a renderer (which
    /// adds to the simulated frame time) and CubeBenchmark.
    public static GameObject BenchmarkCube()
    {
        return Prefab("BenchmarkCube", () =>
        {
            GameObject cube = Part("BenchmarkCube", Prefabs, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(CubeBenchmark));
            cube.transform.localPosition = new Vector3(0f, 0f, 10f);
            return cube;
        });
    }

    /// The VisualTAP billboard CustomBillboardAdvertising puts over an "EvrotorBillboard".
    public static GameObject VisualTapBillboard()
    {
        return Prefab("VisualTapBillboard", () => Part("VisualTapBillboard", Prefabs, typeof(MeshFilter), typeof(MeshRenderer)));
    }
}
