// Builds the Loading scene (logo, benchmark, music, and the GameEngine root every later scene keeps) and the EmptyScene between levels.
using UnityEngine;

public static partial class Scenes
{
    static void BuildLoading()
    {
        BuildGameEngine();

        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        Obj("SoundsForThisLevel", null, typeof(SoundsForThisLevel)).GetComponent<SoundsForThisLevel>().AllSoundsForLevel =
            new[] { new AudioClip("Jingle", 2f) };
        AudioSource music = Obj("Music", Obj("Sounds").transform, typeof(AudioSource)).audio;
        music.clip = new AudioClip("LoadingMusic", 60f);
        music.loop = true;
        music.enabled = false;

        Loading loading = Add<Loading>(Obj("Loading"));
        loading.LevelToLoad = "Menu";
        loading.PlayMusic = true;
        loading.benchMarkCube = BenchmarkCube();
        loading.raldaliaLogo = Obj("RaldaliaLogo", null, typeof(MeshRenderer), typeof(Raldalia));
        Fill(loading);
    }

    static void BuildEmptyScene()
    {
        Obj("EmptyScene", null, typeof(EmptyScene));
    }

    /// The root the Loading scene hands on to every scene (LoadLevelPack keeps it, GameEngine names
    /// it "GameEngine"): one child for each singleton the other scenes reach through its Instance.
    /// GameEngine, LoadLevelPack and Levels wake in this order, as Levels reads the level packs that
    /// LoadLevelPack seeds.
    static void BuildGameEngine()
    {
        GameObject root = Obj("GameEngine");
        GameEngine engine = Add<GameEngine>(root);
        engine.DebugMode = DebugMode;
        engine.memoryWarningSound = new AudioClip("MemoryWarning", 1f);

        LoadLevelPack packs = Add<LoadLevelPack>(Obj("LoadLevelPack", root.transform));
        packs.LevelPacksText = Text("LevelPacks.txt");
        packs.GameSettingsText = Text("GameSettings.txt");

        GameBehaviour behaviour = Add<GameBehaviour>(Obj("GameBehaviour", root.transform));
        behaviour.gameName = Variant;
        Fill(behaviour);

        Obj("Levels", root.transform, typeof(Levels));
        Obj("Products", root.transform, typeof(Products));
        SetUpVehicles(Add<Vehicles>(Obj("Vehicles", root.transform)));
        Obj("FPSCounter", root.transform, typeof(GUIText), typeof(FPSCounter));

        GameObject advertising = Obj("Advertising", root.transform, typeof(VisualTAPSDKManager), typeof(Advertising));
        advertising.GetComponent<VisualTAPSDKManager>().enabled = false;
        GameObject interstitial = Obj("VisualTapInterstitial", advertising.transform, typeof(MeshRenderer));
        interstitial.renderer.material.mainTexture = new Texture2D(1, 1) { name = "VisualTapFallback" };
        interstitial.transform.localPosition = new Vector3(0f, 20000f, 0f);   // out of sight until shown
        Button("CloseButton", interstitial.transform, advertising, "CloseVisualTapInterstitial");
        interstitial.SetActive(false);
        advertising.GetComponent<Advertising>().VisualTapInterstitial = interstitial;
        advertising.GetComponent<Advertising>().visualTAPSDKManager = advertising.GetComponent<VisualTAPSDKManager>();
        advertising.GetComponent<VisualTAPSDKManager>().adRenderer = interstitial.renderer;

        Add<CustomBillboardAdvertising>(Obj("CustomBillboardAdvertising", root.transform)).visualTapBillboard = VisualTapBillboard();

        GameObject facebook = Obj("FacebookRaldalia", root.transform, typeof(FacebookRaldalia));
        facebook.GetComponent<FacebookRaldalia>().facebookButton = Button("FacebookButton", facebook.transform, facebook, "TakeScreenshot");

        BuildClientInteraction(root.transform);

        if (DebugMode) Obj("ClientServer", root.transform, typeof(NetworkView), typeof(ClientServer), typeof(MobileToolkit));
    }

    /// The dialog and input box every scene shows through ClientInteraction, under its own UIRoot.
    /// Buttons send ClientInteraction its functions when tapped (tap ClientAcceptButton); a person
    /// types into an input box with "send InputField1 OnInput TEXT".
    static void BuildClientInteraction(Transform parent)
    {
        GameObject go = Obj("ClientInteraction", parent);
        ClientInteraction ci = go.AddComponent<ClientInteraction>();
        Transform ui = Obj("UIRoot", go.transform, typeof(UIRoot)).transform;
        ci.clientInteractionCamera = Obj("Camera", ui, typeof(Camera), typeof(UICamera)).camera;

        Transform message = (ci.ClientMessageRoot = Obj("ClientMessage", ui)).transform;
        ci.MessageBackGround = Obj("MessageBackGround", message);
        ci.TitleLabel = Label("Title", message);
        ci.MessageLabel = Label("Message", message);
        ci.ClientCancelButton = Button("ClientCancelButton", message, go, "ClientCancelButtonPressed");
        ci.MessageCancelButtonLabel = Label("Label", ci.ClientCancelButton.transform);
        ci.ClientAcceptButton = Button("ClientAcceptButton", message, go, "ClientAcceptButtonPressed");
        ci.MessageAcceptButtonLabel = Label("Label", ci.ClientAcceptButton.transform);
        ci.Progressbar = Obj("Progressbar", message);
        ci.ProgressbarSlider = Obj("Slider", ci.Progressbar.transform);
        ci.LoadingIcon = Obj("LoadingIcon", message);

        Transform box = (ci.InputBoxRoot = Obj("InputBox", ui)).transform;
        ci.InputBoxTitle = Label("Title", box);
        ci.InputBoxField1 = Label("Field1", box);
        ci.InputBoxField2 = Label("Field2", box);
        ci.InputBox1 = Label("Text", Obj("InputField1", box, typeof(UIInput)).transform);
        ci.InputBox2 = Label("Text", Obj("InputField2", box, typeof(UIInput)).transform);
        Button("InputSubmitButton", box, go, "CheckForShake");
        Button("InputCancelButton", box, go, "ClientCancelInputBoxPressed");
        Fill(ci);
    }

    static UILabel Label(string name, Transform parent)
    {
        return Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
    }

    /// A button (with the collider the menus switch) that sends target each function when tapped.
    static GameObject Button(string name, Transform parent, GameObject target, params string[] functions)
    {
        GameObject button = Obj(name, parent, typeof(BoxCollider));
        foreach (string function in functions)
        {
            UIButtonMessage message = button.AddComponent<UIButtonMessage>();
            message.target = target;
            message.functionName = function;
        }
        return button;
    }
}
