// Builds the Menu scene: for Toms4x4 the showroom, workshop, level list, settings, credits and T-Bucks screens of Menu; for DalraRix the camera-turning menu of MenuDALRARIX.
using System;
using UnityEngine;

public static partial class Scenes
{
    static void BuildMenu()
    {
        if (Variant == GameBehaviour.enumGameName.DalraRix) BuildMenuDalraRix();
        else BuildMenuToms4x4();
    }

    // ---- Toms4x4 ------------------------------------------------------------------------------

    /// The menu a person taps through: Home (start, settings, credits, upgrade, buy, next/previous
    /// vehicle, get more T-Bucks, free T-Bucks, go), and the panels each of them brings in, all
    /// under "UIRoot"; the turntable with the vehicle, the workshop's upgrade items around it and
    /// the road the vehicle drives off to a level; the camera's intro and follow paths.
    static void BuildMenuToms4x4()
    {
        MenuSounds("MenuIntro", 6f, "MenuLoopMain", 40f, "ButtonSound", 0.3f, "Workshop", 2f, "CarAlarm", 2f,
            "GoldCoin", 0.5f, "RedCoin", 0.5f, "Camera", 0.5f, "SuspensionSound", 0.5f, "CarBump", 0.5f, "BreakSqueal", 1f, "VehicleCrash", 1f);

        GameObject go = Obj("Menu");
        Menu menu = go.AddComponent<Menu>();

        // Camera: the intro flight (its own SplineController), then the road and camera paths
        // CameraBehaviour locks the vehicle and itself to once the vehicle drives.
        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        SplineController intro = cam.AddComponent<SplineController>();
        intro.SplineRoot = MenuPath("CameraSpline", Vector3.zero, new Vector3(0, 8, -20), new Vector3(10, 6, 20), new Vector3(5, 4, 60), new Vector3(0, 3, 92));
        intro.Duration = 8f;
        CameraBehaviour follow = cam.AddComponent<CameraBehaviour>();
        follow.CameraMode = CameraBehaviour.enumCameraMode.Full3d;
        follow.PathController = MenuPathController("RoadPath", Vector3.zero);
        follow.CameraController = MenuPathController("CameraPath", new Vector3(0, 4, -8));
        follow.CameraStartPosition = MenuPoint("CameraStartPosition", null, new Vector3(0, 4, 30));
        menu.MainCam = cam.camera;
        menu.CameraStand = MenuPoint("CameraStand", null, new Vector3(0, 8, -20));

        // Showroom: the vehicle comes in at VehicleSpawnPos, drives onto the turntable
        // (TurnTableTrigger) and the next ones drop at VehicleLaunchPos; the road ends at FinalStopTrigger.
        Transform showroom = Obj("Showroom").transform;
        menu.VehicleSpawnPos = MenuPoint("VehicleSpawnPos", showroom, new Vector3(0, 0.5f, 40));
        GameObject wheel = Obj("RotatingWheel", showroom, typeof(MeshRenderer), typeof(TurnTableBehaviour));
        wheel.transform.localPosition = new Vector3(0, 0, 90);
        wheel.GetComponent<TurnTableBehaviour>().enabled = false;
        menu.RotatingWheel = wheel;
        menu.CarTurnTablePos = MenuPoint("CarTurnTablePos", wheel.transform, new Vector3(0, 0.5f, 0));
        menu.VehicleLaunchPos = MenuPoint("VehicleLaunchPos", wheel.transform, new Vector3(0, 2, 0));
        TurnTableTrigger turnTable = Obj("TurnTableTrigger", showroom, typeof(BoxCollider), typeof(TurnTableTrigger)).GetComponent<TurnTableTrigger>();
        turnTable.transform.localPosition = wheel.transform.localPosition;
        turnTable.TurnTable = wheel;
        turnTable.CarTurnTablePos = menu.CarTurnTablePos.gameObject;
        turnTable.VehicleLaunchPos = menu.VehicleLaunchPos;
        turnTable.CameraHintPos = MenuPoint("CameraHintPos", showroom, new Vector3(0, 3, 82));
        FinalStopTrigger finalStop = Obj("FinalStopTrigger", showroom, typeof(BoxCollider), typeof(FinalStopTrigger)).GetComponent<FinalStopTrigger>();
        finalStop.transform.localPosition = new Vector3(40, 0, 200);
        finalStop.CameraHintStopPos = MenuPoint("CameraHintStopPos", showroom, new Vector3(30, 6, 190));

        Transform ui = Obj("UIRoot", null, typeof(UIRoot)).transform;

        // Home: the buttons BringInButtons moves in, the T-Bucks balance and the vehicle's specs.
        Transform home = (menu.Home = Obj("Home", ui)).transform;
        menu.MainMenuLeft = Obj("MainMenuLeft", home, typeof(UIAnchor));
        menu.MainMenuRight = Obj("MainMenuRight", home, typeof(UIAnchor));
        menu.StartButton = Button("StartButton", home, go, "StartButtonPressed");
        menu.StartButtonLock = Button("StartButtonLock", home, go);
        menu.SettingsButton = Button("SettingsButton", home, go, "SettingsButtonPressed");
        menu.CreditsButton = Button("CreditsButton", home, go, "CreditsButtonClicked");
        menu.UpgradeButton = Button("UpgradeButton", home, go, "UpgradeButtonPressed");
        menu.BuyButton = menu.BuyButtonCollider = Button("BuyButton", home, go, "BuyButtonPressed");
        menu.BuyButtonPrice = Label("Price", menu.BuyButton.transform);
        menu.NextVehicleButton = Button("NextVehicleButton", home, go, "RightArrowPressed");
        menu.PreviousVehicleButton = Button("PreviousVehicleButton", home, go, "LeftArrowPressed");
        menu.GetMoreButton = Button("GetMoreButton", home, go, "GetTbucksButtonPressed", "GetMoreButtonPressed");
        menu.FreeTBucksButton = Button("FreeTBucksButton", home, go, "FreeTbucksButtonPressed");
        menu.GoButton = Button("GoButton", home, go, "MenuGoButtonPress", "MenuGoButtonRelease");
        menu.TotalTbucks = Label("TBucks", home);
        menu.TotalTbucks.gameObject.AddComponent<Coins>();
        Transform specs = (menu.SpecsSlider = Obj("SpecsSlider", home)).transform;
        menu.ScrolBar = Obj("ScrolBar", specs, typeof(UIScrollBar));
        menu.VehicleSpecsPanel = MenuScrollView("VehicleSpecsPanel", specs, menu.ScrolBar, null);
        menu.VehicleSpecsLabel = Label("VehicleSpecsLabel", menu.VehicleSpecsPanel.transform);
        menu.PerformanceGrade = Label("PerformanceGrade", specs);
        menu.EngineCurve = MenuCurve("EngineCurve", specs, menu.TorqueCurveTexture = MenuTexture("TorqueCurveTexture"));
        menu.GearRatioCurve = MenuCurve("GearRatioCurve", specs, menu.GearRatioCurveTexture = MenuTexture("GearRatioCurveTexture"));
        menu.EmptyTorqueCurveTexture = MenuTexture("EmptyTorqueCurveTexture");
        menu.EmptyGearRatioCurveTexture = MenuTexture("EmptyGearRatioCurveTexture");

        // Settings: the two volume sliders, reset game.
        Transform settings = (menu.Settings = Obj("Settings", ui)).transform;
        menu.MusicSlider = MenuSlider("MusicSlider", settings, menu.MusicSliderValueChanged);
        menu.EffectsSlider = MenuSlider("EffectsSlider", settings, menu.EffectsSliderValueChanged);
        Button("ResetButton", settings, go, "ResetGame");
        Button("HomeButton", settings, go, "HomeButtonPressedFromSettings");

        // Credits: the about text in its scroll panel.
        Transform credits = (menu.Credits = Obj("Credits", ui)).transform;
        menu.ScrollBarCredits = Obj("ScrollBarCredits", credits, typeof(UIScrollBar));
        menu.ScrollPanel = MenuScrollView("ScrollPanel", credits, null, menu.ScrollBarCredits);
        menu.AboutLable = Label("AboutLable", menu.ScrollPanel.transform);
        Button("HomeButton", credits, go, "HomeButtonPressedFromCredits");

        // Free T-Bucks: Facebook sign-in and share, newsletter, advert, rating.
        Transform free = (menu.FreeTBucks = Obj("FreeTBucks", ui)).transform;
        menu.FacebookFreeButton = Button("FacebookFreeButton", free, go, "SignInWithFacebook");
        menu.FBText = Label("Text", menu.FacebookFreeButton.transform);
        menu.ShareFacebookButton = Button("ShareFacebookButton", free, go, "ShareOnFaceBook");
        menu.FBShareText = Label("Text", menu.ShareFacebookButton.transform);
        menu.ShareFacebookButton.SetActive(false);
        menu.NewsletterFreeButton = Button("NewsletterFreeButton", free, go, "NewsletterSignUpPressed");
        menu.NewsletterText = Label("Text", menu.NewsletterFreeButton.transform);
        menu.ViewAdvertButton = Button("ViewAdvertButton", free, go, "ViewAdvertisement");
        menu.AdText = Label("Text", menu.ViewAdvertButton.transform);
        Button("RateButton", free, go, "RateButtonPressed");
        Button("HomeButton", free, go, "HomeButtonPressedFromTbucks");

        // T-Bucks store: DisplayProducts lists its packs under StoreKitProducts.
        Transform store = (menu.GetTbucksMenu = Obj("GetTbucksMenu", ui)).transform;
        menu.StoreKitProducts = Obj("StoreKitProducts", store);
        menu.StorekitScript = MenuStore(menu.GetTbucksMenu, menu.StoreKitProducts.transform);
        Button("HomeButton", store, go, "HomeButtonPressedFromGetTbucks");

        // Level list: NewLevelPack fills the scroll panel with the levels and the level pack buttons.
        Transform levels = (menu.LevelSelectMenu = Obj("LevelSelectMenu", ui)).transform;
        menu.LevelSelectClippedPanel = MenuScrollView("LevelSelectClippedPanel", levels, Obj("ScrollBar", levels, typeof(UIScrollBar)), null);
        MenuLevelList(levels, menu.LevelSelectClippedPanel.transform, true);
        Button("HomeButton", levels, go, "HomeButtonPressedFromLevelSelect");

        // Workshop: the upgrade items around the vehicle, and the three-item menus they bring in.
        GameObject widgets = menu.UpgradeMenuWidgets = Obj("UpgradeMenuWidgets");
        string[] items = { "Engine", "Transmission", "Suspension", "FrontSpring", "FrontDamper", "RearSpring", "RearDamper", "FrontWheelRadius", "RearWheelRadius" };
        menu.UpgradeItems = new GameObject[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            menu.UpgradeItems[i] = Button(items[i], widgets.transform, go, items[i] + "UpgradeItemClicked");
            menu.UpgradeItems[i].AddComponent<HighlightUpgradeItem>();
        }
        menu.UpGradeHomeButton = Button("UpGradeHomeButton", widgets.transform, go, "HomeButtonPressedFromUpgrade");
        menu.UpGradeHomeButton.SetActive(false);
        menu.TorqueCurveTexture1 = MenuTexture("TorqueCurveTexture1");
        menu.TorqueCurveTexture2 = MenuTexture("TorqueCurveTexture2");
        menu.TorqueCurveTexture3 = MenuTexture("TorqueCurveTexture3");
        menu.TransmissionCurveTexture1 = MenuTexture("TransmissionCurveTexture1");
        menu.TransmissionCurveTexture2 = MenuTexture("TransmissionCurveTexture2");
        menu.TransmissionCurveTexture3 = MenuTexture("TransmissionCurveTexture3");
        menu.UpgradeMenuEngine = MenuUpgradeMenu("UpgradeMenuEngine", ui, go, menu.EngineCurve, true,
            menu.TorqueCurveTexture1, menu.TorqueCurveTexture2, menu.TorqueCurveTexture3);
        menu.UpgradeMenuTransmission = MenuUpgradeMenu("UpgradeMenuTransmission", ui, go, menu.GearRatioCurve, false,
            menu.TransmissionCurveTexture1, menu.TransmissionCurveTexture2, menu.TransmissionCurveTexture3);
        menu.UpgradeMenuGeneric = MenuUpgradeMenu("UpgradeMenuGeneric", ui, go, null, false);
        menu.GenericTitle = Label("Title", menu.UpgradeMenuGeneric.transform);

        turnTable.MenuButtons = menu.Home;
        turnTable.BuyButton = menu.BuyButton;
        Fill(menu);
    }

    /// A three-item upgrade menu, as Products finds its labels: ItemN/Select (status or price) and
    /// ItemN/Description. Tapping ItemN selects or buys it; the current item's button is switched
    /// off by CheckCurrentUpgradeItem, which for engines and gearboxes also shows its curve on the
    /// specs panel's curve.
    static GameObject MenuUpgradeMenu(string name, Transform parent, GameObject menu, GameObject curveTarget, bool engine, params Texture2D[] curves)
    {
        GameObject root = Obj(name, parent);
        for (int n = 1; n <= 3; n++)
        {
            GameObject item = Button("Item" + n, root.transform, menu, "UpgradeItem" + n + "Selected");
            CheckCurrentUpgradeItem check = item.AddComponent<CheckCurrentUpgradeItem>();
            check.UgradeStatus = Label("Select", item.transform);
            Label("Description", item.transform);
            if (curveTarget == null) continue;
            GameObject curve = MenuCurve("Curve", item.transform, curves[n - 1]);
            if (engine)
            {
                check.InstallEngineTorque = true;
                check.EngineTexure = curve;
                check.EngineTextureTarget = curveTarget;
            }
            else
            {
                check.InstallGearRatio = true;
                check.GearTexture = curve;
                check.GearTextureTarget = curveTarget;
            }
        }
        return root;
    }

    /// A path for CameraBehaviour to lock to: nodes along the road out of the showroom (shifted by
    /// offset for the camera's path), timed over a Duration of 1, started by nothing.
    static SplineController MenuPathController(string name, Vector3 offset)
    {
        SplineController path = Obj(name, null, typeof(SplineController)).GetComponent<SplineController>();
        path.SplineRoot = MenuPath(name + "Nodes", offset, new Vector3(0, 0, 90), new Vector3(0, 0, 120), new Vector3(20, 0, 160), new Vector3(40, 0, 200));
        path.Duration = 1f;
        path.enabled = false;
        return path;
    }

    // ---- DalraRix -----------------------------------------------------------------------------

    /// The menu the camera turns around: the main menu with the level pack button and the level
    /// list ahead, the credits, settings and T-Bucks store to the sides; the next/previous
    /// buttons turn the camera (MoveCamWithSteeringWheel does it by swipe).
    static void BuildMenuDalraRix()
    {
        MenuSounds("Action SceneIntro", 6f, "Action SceneLoop", 40f, "Swish 02", 0.5f, "ButtonSound", 0.3f, "GoldCoin", 0.5f, "RedCoin", 0.5f, "Camera", 0.5f);

        GameObject go = Obj("MenuDALRARIX");
        MenuDALRARIX menu = go.AddComponent<MenuDALRARIX>();

        GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(MoveCamWithSteeringWheel));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 10, -30);
        SplineController intro = cam.AddComponent<SplineController>();
        intro.SplineRoot = MenuPath("CameraSpline", Vector3.zero, new Vector3(0, 10, -30), new Vector3(0, 5, -12), new Vector3(0, 2, 0));
        intro.Duration = 4f;
        intro.enabled = false;   // MenuDALRARIX starts it
        menu.MainCam = cam;
        menu.CamHintRot1 = MenuPoint("CamHintRot1", null, new Vector3(0, 2, 0), 90f);
        menu.CamHintRot2 = MenuPoint("CamHintRot2", null, new Vector3(0, 2, 0), 180f);
        menu.CamHintRot3 = MenuPoint("CamHintRot3", null, new Vector3(0, 2, 0), 270f);
        menu.CamHintRot4 = MenuPoint("CamHintRot4", null, new Vector3(0, 2, 0), 0f);
        menu.SteeringWheelCam = Obj("SteeringWheelCam", null, typeof(Camera)).camera;
        Obj("SteeringWheel", menu.SteeringWheelCam.transform, typeof(SteeringWheel)).GetComponent<SteeringWheel>().CameraMain = cam;

        Transform ui = Obj("UIRoot", null, typeof(UIRoot)).transform;
        Button("NextMenuButton", ui, go, "NextMenuButtonPressed");
        Button("PreviousMenuButton", ui, go, "PreviousMenuButtonPressed");

        Transform main = (menu.MainMenu = Obj("MainMenu", ui)).transform;
        menu.StartAdventureClippedPanel = MenuScrollView("StartAdventureClippedPanel", main, Obj("AdventureScrollBar", main, typeof(UIScrollBar)), null);
        Button("LevelPackOneButton", menu.StartAdventureClippedPanel.transform, go, "LevelPackOneButtonPressed");
        Transform levels = Obj("LevelSelect", ui).transform;   // beside MainMenu, which the credits hide for good
        menu.LevelSelectClippedPanel = MenuScrollView("LevelSelectClippedPanel", levels, Obj("LevelScrollBar", levels, typeof(UIScrollBar)), null);
        MenuLevelList(levels, menu.LevelSelectClippedPanel.transform, false);
        (menu.SwipeHint = Obj("SwipeHint", main)).SetActive(false);
        (menu.HintArrows = Obj("HintArrows", main)).SetActive(false);

        Transform credits = (menu.CreditsMenu = Obj("CreditsMenu", ui)).transform;
        menu.CreditsMenu.SetActive(false);
        menu.AboutLableClippedPanel = MenuScrollView("AboutLableClippedPanel", credits, null, Obj("AboutScrollBar", credits, typeof(UIScrollBar)));
        menu.AboutLable = Label("AboutLable", menu.AboutLableClippedPanel.transform);

        Transform settings = Obj("Settings", ui).transform;
        menu.MusicSlider = MenuSlider("MusicSlider", settings, menu.MusicSliderValueChanged);
        menu.EffectsSlider = MenuSlider("EffectsSlider", settings, menu.EffectsSliderValueChanged);

        Transform store = Obj("Store", ui).transform;
        Label("TBucks", store).gameObject.AddComponent<Coins>();
        MenuStore(store.gameObject, Obj("StoreKitProducts", store).transform);

        Fill(menu);
    }

    // ---- Parts both menus share ---------------------------------------------------------------

    /// The scene's sound bank, given as name, length pairs.
    static void MenuSounds(params object[] clips)
    {
        var bank = new AudioClip[clips.Length / 2];
        for (int i = 0; i < bank.Length; i++) bank[i] = new AudioClip((string)clips[2 * i], Convert.ToSingle(clips[2 * i + 1]));
        Obj("SoundsForThisLevel", null, typeof(SoundsForThisLevel)).GetComponent<SoundsForThisLevel>().AllSoundsForLevel = bank;
    }

    /// The level list: NewLevelPack puts a copy of LevelEnabledItem (tap it to play the level) or
    /// levelDisabledItem (locked; a locked bonus level asks for a Facebook share) for each level of
    /// Levels, with its stars, into the panel's Grid, and, in Toms4x4, the button that buys the
    /// next level pack (or downloads pack 1 on a first run). In DalraRix the menu fills it.
    static void MenuLevelList(Transform parent, Transform panel, bool toms)
    {
        NewLevelPack pack = Obj("LevelList", parent, typeof(NewLevelPack)).GetComponent<NewLevelPack>();
        pack.LevelSelectScrollBoxGo = Obj("Grid", panel);
        pack.LevelItemPos = MenuPoint("LevelItemPos", panel, Vector3.zero);
        pack.InitialLevelItemPos = MenuPoint("InitialLevelItemPos", panel, Vector3.zero);
        pack.LevelItemPosDiff = 1.5f;
        pack.LevelEnabledItem = Prefab("LevelEnabledItem", () => MenuLevelItem("LevelEnabledItem", true));
        pack.levelDisabledItem = Prefab("LevelDisabledItem", () => MenuLevelItem("LevelDisabledItem", false));
        pack.StarPrefab = Prefab("LevelStar", () => Part("LevelStar", Prefabs, typeof(MeshRenderer)));
        pack.InstantiateOnStart = toms;
        pack.NewLevelPackButtonActive = toms;
        if (toms)
        {
            pack.LevelPack1Button = Prefab("LevelPack1Button", () => MenuPackButton("LevelPack1Button"));
            pack.NewLevelPackButton = Prefab("NewLevelPackButton", () => MenuPackButton("NewLevelPackButton"));
            Transform button = pack.NewLevelPackButton.transform;
            pack.Price = button.Find("Price").GetComponent<UILabel>();
            pack.LevelPackNamelbl = button.Find("Name").GetComponent<UILabel>();
            pack.BackGroundTexture = button.Find("Background").gameObject;
        }
        Fill(pack);
    }

    /// A level button of the list (tagged LevelButtons, as NewLevelPack clears them): LevelSelect
    /// with its name and description labels, and the picture NewLevelPack tints for a bonus level.
    static GameObject MenuLevelItem(string name, bool enabled)
    {
        GameObject item = Part(name, Prefabs, typeof(BoxCollider), typeof(UIButtonMessage), typeof(LevelSelect));
        item.tag = "LevelButtons";
        UIButtonMessage message = item.GetComponent<UIButtonMessage>();
        message.functionName = enabled ? "MyLevelSelectPressed" : "PromtBonusLevelActivation";
        message.enabled = enabled;
        LevelSelect select = item.GetComponent<LevelSelect>();
        select.LevelNamelbl = Part("LevelName", item.transform, typeof(UILabel)).GetComponent<UILabel>();
        select.Discriptionlbl = Part("Description", item.transform, typeof(UILabel)).GetComponent<UILabel>();
        Part("Picture", item.transform, typeof(UITexture));
        return item;
    }

    /// The level pack button: NewLevelPackButtonPressed asks to buy (or download) the pack.
    static GameObject MenuPackButton(string name)
    {
        GameObject button = Part(name, Prefabs, typeof(BoxCollider), typeof(UIButtonMessage), typeof(NewLevelPackButtonPressed));
        button.tag = "LevelButtons";
        button.GetComponent<UIButtonMessage>().functionName = "BuyNewLevelPackPressed";
        Part("Name", button.transform, typeof(UILabel));
        Part("Price", button.transform, typeof(UILabel));
        Part("Background", button.transform, typeof(UITexture));
        return button;
    }

    /// The T-Bucks store on the given object: DisplayProducts lists a button for each pack under
    /// parent, named after the pack's product identifier; tapping one asks the store for it.
    static GameObject MenuStore(GameObject go, Transform parent)
    {
        DisplayProducts products = go.AddComponent<DisplayProducts>();
        products.ProductsParent = parent;
        products.ProductIdentifiers = new[] { "TBucks1000", "TBucks3000", "TBucks10000" };
        products.ProductTBucks = new[] { 1000, 3000, 10000 };
        products.ProductButton = Prefab("ProductButton", () =>
        {
            GameObject button = Part("ProductButton", Prefabs, typeof(BoxCollider), typeof(UIButtonMessage));
            Part("Label", button.transform, typeof(UILabel));
            return button;
        });
        return go;
    }

    static UISlider MenuSlider(string name, Transform parent, EventDelegate.Callback onChange)
    {
        UISlider slider = Obj(name, parent, typeof(UISlider)).GetComponent<UISlider>();
        EventDelegate.Set(slider.onChange, onChange);
        return slider;
    }

    static GameObject MenuScrollView(string name, Transform parent, GameObject horizontal, GameObject vertical)
    {
        UIScrollView view = Obj(name, parent, typeof(UIScrollView)).GetComponent<UIScrollView>();
        if (horizontal != null) view.horizontalScrollBar = horizontal.GetComponent<UIScrollBar>();
        if (vertical != null) view.verticalScrollBar = vertical.GetComponent<UIScrollBar>();
        return view.gameObject;
    }

    /// A blank curve texture: DrawAnimationCurve copies an empty one and plots over it.
    static Texture2D MenuTexture(string name)
    {
        return new Texture2D(64, 32) { name = name };
    }

    /// A quad showing a curve texture.
    static GameObject MenuCurve(string name, Transform parent, Texture2D texture)
    {
        GameObject quad = Obj(name, parent, typeof(MeshRenderer));
        quad.renderer.material = new Material((Shader)null) { name = name, mainTexture = texture };
        return quad;
    }

    static Transform MenuPoint(string name, Transform parent, Vector3 position, float yaw = 0f)
    {
        Transform point = Obj(name, parent).transform;
        point.localPosition = position;
        point.localRotation = Quaternion.Euler(0, yaw, 0);
        return point;
    }

    /// A spline's root with one child node at each point (shifted by offset), in order.
    static GameObject MenuPath(string name, Vector3 offset, params Vector3[] points)
    {
        GameObject root = Obj(name);
        for (int i = 0; i < points.Length; i++) MenuPoint("Node" + i, root.transform, points[i] + offset);
        return root;
    }
}
