// Builds the Level<N> scenes: ground and start point, intro and follow camera, the variant's HUD, the finish, and the hazards of Levels 1 to 3 (those of Levels 4 to 20 in LevelPieces.cs).
using UnityEngine;

public static partial class Scenes
{
    static void BuildLevel(int n)
    {
        // This one flag chooses the terrain set, the HUD class and its root, where the Refresh
        // button sends its message, and which end collider the finish gets.
        bool dalrarix = Variant == GameBehaviour.enumGameName.DalraRix;
        // n must be 1 or more, because C#'s % keeps the sign of n and n 0 would give -1 as the
        // index below. The looks then cycle every three levels: Level 1 gives 0 (desert), Level 5
        // gives 4 % 3 = 1 (forest), and Level 9 gives 8 % 3 = 2 (snow).
        int kind = (n - 1) % 3;   // 0 desert, 1 forest, 2 snow: the look, and in Levels 1 to 3 the hazards

        // The ground (the wheels stand on its collider) with LevelBehavior's start point; the
        // level runs along +x, from the start at x 0 to the finish at x 300.
        GameObject terrain = Obj("Terrain", null, typeof(Terrain), typeof(BoxCollider));
        terrain.tag = "Ground";
        Transform start = Obj("CarStartPos", terrain.transform).transform;
        start.localPosition = new Vector3(0f, 1f, 0f);
        // Unity's forward is +z, and turning it 90° about y points it along +x, so a vehicle
        // spawned with this rotation faces down the track toward the finish.
        start.localRotation = Quaternion.Euler(0f, 90f, 0f);
        TerrainSpecific look = Add<TerrainSpecific>(terrain);
        // Both arrays are indexed by kind in the same desert, forest, snow order, so the two
        // variants keep matching looks level for level.
        look.TerrainType = dalrarix
            ? new[] { TerrainSpecific.enumTerrainType.DesertDalrarix, TerrainSpecific.enumTerrainType.GrassDalrarix, TerrainSpecific.enumTerrainType.SnowDalrarix }[kind]
            : new[] { TerrainSpecific.enumTerrainType.DesertLanrora, TerrainSpecific.enumTerrainType.GrassLanrora, TerrainSpecific.enumTerrainType.SnowLanrora }[kind];
        look.LevelIntro = new AudioClip("LevelIntro", 4f);
        look.LevelMain = new AudioClip("LevelMain", 60f);
        look.LevelSpecificPrefab = Prefab("LevelSpecific", () =>
        {
            GameObject scenery = Part("LevelSpecific", Prefabs);
            Part("Scenery", scenery.transform, typeof(MeshFilter), typeof(MeshRenderer));
            return scenery;
        });
        Obj("Sun", null, typeof(Light)).light.shadows = LightShadows.Soft;
        Obj("Grass", Obj("HighEnd").transform, typeof(MeshFilter), typeof(MeshRenderer));
        Obj("Rocks", Obj("LowEnd").transform, typeof(MeshFilter), typeof(MeshRenderer));
        Obj("Optimization", null, typeof(Optimization));
        // A roadside billboard: CustomBillboardAdvertising shows the running campaign on materials
        // named AdvertisingItem<n> and makes them tappable.
        Obj("Billboard", null, typeof(MeshRenderer)).renderer.sharedMaterial = new Material((Shader)null) { name = "AdvertisingItem1" };

        // The clips the level plays by name, and the music source.
        Obj("SoundsForThisLevel", null, typeof(SoundsForThisLevel)).GetComponent<SoundsForThisLevel>().AllSoundsForLevel = new[]
        {
            new AudioClip("LevelMainDalrarix", 60f), new AudioClip("ApplauseWave", 3f), new AudioClip("GoldCoin", 0.5f),
            new AudioClip("RedCoin", 0.5f), new AudioClip("CarBump", 0.5f), new AudioClip("SuspensionSound", 0.3f),
            new AudioClip("BreakSqueal", 1f), new AudioClip("VehicleCrash", 2f), new AudioClip("crashcollision", 1f),
            new AudioClip("ExplotionSound", 2f), new AudioClip("RocksRollSound", 3f), new AudioClip("water_splash_004", 1.5f),
            new AudioClip("Camera", 0.5f),
        };
        Obj("Music", Obj("Sounds").transform, typeof(AudioSource));

        // LevelBehavior spawns the vehicle at CarStartPos, plays the music and takes the pedals.
        GameObject levelGO = Obj("LevelBehavior");
        LevelBehavior level = Add<LevelBehavior>(levelGO);
        // One dust prefab and one impact prefab serve every terrain slot below, so each of those
        // fields refers to the same object whatever the ground.
        GameObject dust = Prefab("Dust", () => Part("Dust", Prefabs, typeof(ParticleEmitter)));
        GameObject impact = Prefab("ImpactParticles", () =>
        {
            GameObject particles = Part("ImpactParticles", Prefabs, typeof(DestroyAfterTime));
            Part("ShockWaveDust", particles.transform, typeof(ParticleSystem));
            Part("ShockWaveFinal", particles.transform, typeof(ParticleSystem));
            return particles;
        });
        // A chained assignment takes its value from the right, so all four impact fields end up
        // holding impact.
        level.ImpactParticlesSnow = level.ImpactParticlesDesert = level.ImpactParticlesGrass = level.ImpactParticlesGrass2 = impact;
        level.snowDalrarixDustPrefab = level.desertDalrarixDustPrefab = level.grassDalrarixDustPrefab = level.grass2DalrarixDustPrefab = dust;
        level.grassLanroraDustPrefab = level.tropicalLanroraDustPrefab = level.desertLanroraDustPrefab = level.snowLanroraDustPrefab = dust;

        // The main camera: flies the intro along CameraSpline, then waits at CameraStartPosition
        // for GO, and follows the vehicle from the side (SmoothFollowVehicle) once it drives.
        Transform spline = Obj("CameraSpline").transform;
        Vector3 lookAt = new Vector3(20f, 1f, 0f);
        // The nodes run from far above the finish end down to just behind the start. Their
        // negative z keeps the camera on one side of the track, which lies along z 0.
        Vector3[] nodes = { new Vector3(300f, 40f, -60f), new Vector3(160f, 30f, -50f), new Vector3(50f, 12f, -30f), new Vector3(-4f, 4f, -14f) };
        for (int i = 0; i < nodes.Length; i++)
        {
            Transform node = Obj("Node" + i, spline).transform;
            node.position = nodes[i];
            // Each node is turned toward (20, 1, 0), a point just past the start, so the intro
            // keeps the first stretch of road in view the whole way.
            node.LookAt(lookAt);
        }
        Transform cameraStart = Obj("CameraStartPosition").transform;
        // The wait position is the same as the last node, so the camera does not jump when the
        // intro ends. Only its facing changes, from (20, 1, 0) to the car's start point.
        cameraStart.position = nodes[nodes.Length - 1];
        cameraStart.LookAt(start.position);
        GameObject cameraGO = Obj("Main Camera", null, typeof(Camera), typeof(SplineController), typeof(CameraBehaviour), typeof(SmoothFollowVehicle));
        cameraGO.tag = "MainCamera";
        // The camera starts on the first node, facing the same way as that node, so the first
        // frame already matches the start of the spline.
        cameraGO.transform.position = nodes[0];
        cameraGO.transform.LookAt(lookAt);
        SplineController intro = cameraGO.GetComponent<SplineController>();
        intro.SplineRoot = spline.gameObject;
        intro.Duration = 5f;
        CameraBehaviour cameraBehaviour = cameraGO.GetComponent<CameraBehaviour>();
        cameraBehaviour.CameraMode = CameraBehaviour.enumCameraMode.SideScroller;
        cameraBehaviour.CameraStartPosition = cameraStart;

        // The HUD: Toms4x4's Hud on "HUD", DalraRix's DALRARIXHud on "UI Root (2D)Hud" over it;
        // the paths below HUD are the same in both.
        GameObject hudRoot = dalrarix ? Obj("UI Root (2D)Hud") : null;
        // When DalraRix is off, hudRoot is a plain C# null and HUD sits at the top of the scene.
        // When it is on, HUD sits under the new root.
        GameObject hudGO = Obj("HUD", hudRoot != null ? hudRoot.transform : null);
        // The ?? works here because hudRoot is either a true null or an object made just above.
        // The owner receives the panel buttons' messages and carries ScaleGUIbyDPI.
        GameObject owner = hudRoot ?? hudGO;
        GameObject guiCamera = Obj("Camera", hudGO.transform, typeof(Camera), typeof(UICamera));
        Transform top = Obj("Top", hudGO.transform).transform;
        Transform bottom = Obj("Bottom", hudGO.transform).transform;
        Transform control = Obj("LevelControl", hudGO.transform).transform;

        GameObject pause = Button("Pause", top, owner, "PauseButtonPressed");
        // In DalraRix the HUD root handles Refresh as a retry. In Toms4x4, Refresh goes straight
        // to LevelBehavior as a restart.
        GameObject refresh = Button("Refresh", top, dalrarix ? owner : levelGO, dalrarix ? "RetryButtonPressed" : "RestartButtonPressed");
        Obj("Time", top, typeof(UILabel), typeof(TimeCounter));
        UILabel timeToBeat = Label("TimeToBeat", top);
        Obj("Dashboard", top, typeof(UILabel), typeof(Units), typeof(Speedo));
        Obj("Coins", top, typeof(UILabel), typeof(Coins));
        Obj("Gear", bottom, typeof(UILabel), typeof(DisplayGearIndex));
        Obj("Needle", Obj("RevMeter", bottom).transform, typeof(RevMeterNeedle));
        GameObject[] pedals = new GameObject[4];
        // HudKeys looks for these names with an ibtn_ prefix and sends each name plus Pressed or
        // Released. These two arrays and the ones in HudKeys must keep the same order, so that,
        // for example, GoButton pairs with GoButtonPressed.
        string[] pedalNames = { "GoButton", "StopButton", "LeanLeft", "LeanRight" };
        string[] pedalFunctions = { "GoButtonPressed", "StopButtonPressed", "LeanLeftPressed", "LeanRightPressed" };
        for (int i = 0; i < 4; i++)
        {
            // Each pedal is made a direct child of Bottom because HudKeys sits on Bottom and looks
            // its buttons up as direct children by name.
            pedals[i] = Button("ibtn_" + pedalNames[i], bottom, levelGO, pedalFunctions[i]);
            pedals[i].AddComponent<UIImageButton>();
        }
        // The keys send to LevelBehavior, the same receiver as the pedal buttons, so a key press
        // and a touch reach the same handlers.
        Add<HudKeys>(bottom.gameObject).target = levelGO;
        Gauges(top);
        Add<ScaleGUIbyDPI>(owner);

        GameObject resume = Button("Resume", control, owner, "ResumeButtonPressed");
        GameObject retry = Button("Retry", control, owner, "RetryButtonPressed");
        GameObject quit = Button("Quit", control, owner, "QuitButtonPressed");
        GameObject next = Button("Next", control, owner, "NextButtonPressed");
        GameObject starPrefab = Prefab("Star", () =>
        {
            GameObject star = Part("Star", Prefabs, typeof(UILabel));
            star.GetComponent<UILabel>().text = "*";
            return star;
        });
        GameObject crackedGlass = Label("CrackedGlass", hudGO.transform).gameObject;
        crackedGlass.GetComponent<UILabel>().text = "(the windscreen cracks)";
        // The cracked windscreen starts hidden. LevelBehavior gets the reference and decides when
        // it shows.
        crackedGlass.SetActive(false);
        level.CrackedGlass = crackedGlass;

        if (dalrarix)
        {
            DALRARIXHud hud = Add<DALRARIXHud>(hudRoot);
            hud.GuiCamera = guiCamera;
            hud.LevelGUITop = top.gameObject;
            hud.LevelGUIBottom = bottom.gameObject;
            hud.LevelControlRoot = control.gameObject;
            hud.PauseButton = pause;
            hud.RefreshButton = refresh;
            hud.ResumeButton = resume;
            hud.QuitButton = quit;
            hud.NextButton = next;
            hud.TimeToBeat = timeToBeat;
            hud.StarPrefab = starPrefab;
            hud.GamePausedHeading = Heading("GamePausedHeading", control, "Game Paused");
            hud.GameFailedHeading = Heading("GameFailedHeading", control, "Level Failed");
            hud.LevelCompletedHeading = Heading("LevelCompletedHeading", control, "Level Completed");
            hud.AllLevelCompletedHeading = Heading("AllLevelCompletedHeading", control, "All Levels Completed");
            hud.AllLevelsCompleted = Heading("AllLevelsCompleted", control, "You have finished this level pack");
            // DalraRix's Next button starts hidden.
            next.SetActive(false);
            Fill(hud);
        }
        else
        {
            // Retry also tells LevelBehavior to restart; Hud's own RetryButtonPressed only resets
            // its panel state.
            UIButtonMessage restart = retry.AddComponent<UIButtonMessage>();
            restart.target = levelGO;
            restart.functionName = "RestartButtonPressed";
            Hud hud = Add<Hud>(hudGO);
            hud.GuiCamera = guiCamera;
            hud.LevelControlRoot = control.gameObject;
            hud.GoButton = pedals[0];
            hud.StopButton = pedals[1];
            hud.LeanLeftButton = pedals[2];
            hud.LeanRightButton = pedals[3];
            hud.PauseButton = pause;
            hud.RefreshButton = refresh;
            hud.ResumeButton = resume;
            hud.RetryButton = retry;
            hud.QuitButton = quit;
            hud.NextButton = next;
            // Only the Toms4x4 HUD gets an Upgrade button, and its message goes to the HUD object,
            // not to the owner or LevelBehavior.
            hud.UpgradeButton = Button("Upgrade", control, hudGO, "UpgradeButtonPressed");
            hud.StarsBackground = Obj("StarsBackground", control);
            hud.TimeToBeat = timeToBeat;
            hud.StarPrefab = starPrefab;
            Fill(hud);
        }

        // The finish: the vehicle entering it ends the level with stars and rewards.
        GameObject finish = Obj("EndCollider", null, typeof(BoxCollider));
        finish.collider.isTrigger = true;
        // The finish sits at the far end of the 300-long track, at the same height of 1 that
        // Trigger uses.
        finish.transform.position = new Vector3(300f, 1f, 0f);
        if (dalrarix)
        {
            DALRARIXEndCollider end = Add<DALRARIXEndCollider>(finish);
            // Each tenth level counts as the last of its pack: Level 10 and Level 20 give true,
            // while Level 11 gives 11 % 10 = 1, which is false.
            end.thisIsTheLastLevel = n % 10 == 0;
            end.MainCamPos = Obj("MainCamPos", finish.transform).transform;
            // The end camera goes 6 up and 20 back on the negative-z side, the same side as the
            // intro camera.
            end.MainCamPos.localPosition = new Vector3(0f, 6f, -20f);
            Fill(end);
        }
        else Add<EndCollider>(finish).thisIsTheLastLevel = n % 10 == 0;

        // The hazards come after the sound bank is built, because Clip finds SoundsForThisLevel by
        // name. The developer tools come last, and they find their own road by its path under
        // DeveloperTools.
        if (n <= 3) BuildHazards(n);
        else BuildLevelPieces(n);
        if (DebugMode) AddDeveloperTools();
    }

    /// The set pieces of Levels 1 to 3, each a trigger (or body) the vehicle meets on the way.
    static void BuildHazards(int n)
    {
        if (n == 1)
        {
            Trigger("GoldCoin", 40f, typeof(GoldCoinBehaviour)).tag = "Coin";
            Trigger("Coin", 50f, typeof(Coin)).tag = "Coin";
            Trigger("RedCoin", 60f, typeof(RedCoinBehaviour));
            GameObject trapDoor = Obj("TrapDoor");
            // SetParent with true keeps the trigger's world position, so it stays at x 100 under
            // TrapDoor. The door is 5 farther on, at x 105.
            Trigger("Trigger", 100f, typeof(ActivateTrapDoor)).transform.SetParent(trapDoor.transform, true);
            GameObject door = Obj("Door", trapDoor.transform, typeof(BoxCollider), typeof(TrapDoor));
            door.transform.position = new Vector3(105f, 0f, 0f);
            GameObject cliff = Obj("Cliff");
            Trigger("Edge", 200f, typeof(CrashTrigger)).transform.SetParent(cliff.transform, true);
            // The edge at 200 runs CrashTrigger, and the drop 5 beyond it runs DestroyCarTrigger.
            Trigger("Drop", 205f, typeof(DestroyCarTrigger)).transform.SetParent(cliff.transform, true);
        }
        else if (n == 2)
        {
            GameObject rockFall = Trigger("RockFall", 80f, typeof(RocksRoll));
            GameObject[] rocks = new GameObject[2];
            for (int i = 0; i < rocks.Length; i++)
            {
                rocks[i] = Obj("Rock" + (i + 1), rockFall.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(RockBehaviour));
                // The rocks sit 20 up, ahead of the trigger at 80: i 0 gives x 90 and i 1 gives x
                // 95.
                rocks[i].transform.position = new Vector3(90f + 5f * i, 20f, 0f);
            }
            rockFall.GetComponent<RocksRoll>().Rocks = rocks;
            GameObject mine = Trigger("Mine", 150f, typeof(ExplotionTrigger));
            GameObject explosion = Obj("Explosion", mine.transform, typeof(ParticleEmitter));
            // The explosion stays inactive until the ExplotionTrigger on the mine has it in hand.
            explosion.SetActive(false);
            mine.GetComponent<ExplotionTrigger>().Explotion = explosion;
            GameObject lava = Trigger("Lava", 220f, typeof(LavaFlow), typeof(GameOver));
            lava.GetComponent<LavaFlow>().lavaMaterial = new Material((Shader)null) { name = "Lava" };
        }
        else
        {
            // Level 3 puts its avalanche trigger at x 90. Level 6 uses the same builder at x 150.
            Avalanche(90f);
            Trigger("IcePatch", 150f, typeof(IceSlipperyTrigger));
            WaterBehaviour water = Trigger("Water", 220f, typeof(WaterBehaviour)).GetComponent<WaterBehaviour>();
            water.Splash1 = Splash("Splash1", water.transform);
            water.Splash2 = Splash("Splash2", water.transform);
            water.Splash3 = Splash("Splash3", water.transform);
            water.Splash4 = Splash("Splash4", water.transform);
            water.Ripple = Splash("Ripple", water.transform);
            // Both the linear and the angular drag are set to 2.
            water.DragToApply = water.AngularDragToApply = 2f;
            Fill(water);
        }
    }

    /// An avalanche the car sets off: the barrier drops, and a boulder falls onto the road.
    static AvalancheBehaviour Avalanche(float x)
    {
        AvalancheBehaviour avalanche = Trigger("Avalanche", x, typeof(AvalancheBehaviour)).GetComponent<AvalancheBehaviour>();
        // The barrier is the object the avalanche moves, with breakObjectYPos -5 as its height.
        // The break dust starts inactive.
        avalanche.BreakObject = Obj("Barrier", avalanche.transform, typeof(BoxCollider));
        avalanche.BreakParticles = Obj("BreakDust", avalanche.transform, typeof(ParticleEmitter));
        avalanche.BreakParticles.SetActive(false);
        avalanche.breakObjectYPos = -5f;
        GameObject boulder = Obj("Boulder", avalanche.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(AvalancheParticleBehaviour));
        // The boulder is placed relative to the trigger at (x, 1, 0), 10 ahead along the track and
        // 15 up. For x 150 that puts it over x 160.
        boulder.transform.localPosition = new Vector3(10f, 15f, 0f);
        // It hangs still as a kinematic body. AvalancheBehaviour holds it in Rocks, with RocksYPos
        // 1 as the height for the road.
        boulder.rigidbody.isKinematic = true;
        boulder.GetComponent<AvalancheParticleBehaviour>().ParticleTime = 2f;
        Obj("Dust", boulder.transform, typeof(ParticleEmitter));
        avalanche.Rocks = new[] { boulder };
        avalanche.RocksYPos = 1f;
        return avalanche;
    }

    /// A trigger box across the track at the given distance from the start.
    static GameObject Trigger(string name, float x, params System.Type[] scripts)
    {
        GameObject go = Obj(name, null, typeof(BoxCollider));
        go.collider.isTrigger = true;
        // Every trigger stands at height 1 on the track line z 0, so only x tells them apart.
        go.transform.position = new Vector3(x, 1f, 0f);
        // The scripts are added after the collider is set as a trigger, so each script's own Awake
        // sees the finished box.
        foreach (System.Type script in scripts) go.AddComponent(script);
        return go;
    }

    static GameObject Splash(string name, Transform parent)
    {
        GameObject splash = Obj(name, parent, typeof(ParticleSystem));
        // Each splash starts inactive, and WaterBehaviour holds it to turn on later.
        splash.SetActive(false);
        return splash;
    }

    /// A DalraRix panel heading, shown by the HUD when its mode comes up.
    static GameObject Heading(string name, Transform parent, string text)
    {
        UILabel label = Label(name, parent);
        label.text = text;
        // The heading starts hidden, and the DalraRix HUD holds it for the mode that shows it.
        label.gameObject.SetActive(false);
        return label.gameObject;
    }
}

/// The HUD's pedals under a person's fingers: holding an arrow key holds its button (up GO, down
/// STOP, left and right LEAN) while that button is on screen, sending LevelBehavior the press and
/// the release the touch would.
public class HudKeys : MonoBehaviour
{
    public GameObject target;
    /// <summary>
    /// The keys array and the buttons array are parallel: up goes with GoButton, down with
    /// StopButton, left with LeanLeft and right with LeanRight.
    /// </summary>
    static readonly KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
    static readonly string[] buttons = { "GoButton", "StopButton", "LeanLeft", "LeanRight" };
    /// <summary>
    /// The last state sent for each key, so a message goes out only when that state changes.
    /// </summary>
    readonly bool[] held = new bool[4];

    void Update()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            // Find looks under this object, so all four ibtn_ buttons must be its children; a
            // missing one makes .gameObject throw. A key counts only while its button is active,
            // so hiding the button while the key is held ends the hold.
            bool down = Input.GetKey(keys[i]) && transform.Find("ibtn_" + buttons[i]).gameObject.activeInHierarchy;
            if (down == held[i]) continue;
            held[i] = down;
            // Only changes send a message. Pressing up while GoButton shows sends GoButtonPressed
            // once, and letting go sends GoButtonReleased. With DontRequireReceiver, a target that
            // has no such method raises no error.
            target.SendMessage(buttons[i] + (down ? "Pressed" : "Released"), SendMessageOptions.DontRequireReceiver);
        }
    }
}
