/*
 * Runs the menu scene. It spawns the selected vehicle on a turntable and slides groups of NGUI
 * buttons and panels with iTween between hidden start positions and visible hint positions. Its
 * button handlers cover vehicle browsing, buying, upgrades, settings, credits, free-currency
 * offers and level loading. Start waits until the vehicle list and the client message system are
 * ready, then either shows the home buttons or goes straight into the upgrade view. Shared state
 * sits in static members: Instance, which is resolved from the object Start records, the MenuMode
 * and BumperMode strings, and VehicleSelectPressed, which picks the turntable angles. Each panel
 * swap takes out the home buttons, disables the side anchors and tweens the panel in; on return,
 * the anchors come back on only when the Home tween completes.
 */
using System.Collections;
using UnityEngine;

public class Menu : MonoBehaviour
{
    //This scripts handles everything in the Menuscene
    public GameObject GoButton;
    public Transform CameraStand;
    public GameObject Toyota;
    public UILabel AdText;
    public Transform VehicleSpawnPos;
    public GameObject MainMenuRight;
    public GameObject MainMenuLeft;
    public Transform SettingMenuStandPos;
    public Transform MainMenuStandPos;
    public Transform GuiHintPos;
    public Transform CreditsStandPos;
    public Transform TBucksStandPos;
    public GameObject GetTbucksMenu;
    public Transform GetTBucksStandPos;
    public GameObject LevelSelectMenu;
    public Transform LevelSelectStandPos;
    public Transform UpGradeHintPos;
    public Transform UpGradeStartPos;
    public GameObject UpGradeHomeButton;
    public Transform FreeTbucksButtonHintPos;
    public Transform FreeTbucksButtonStartPos;
    public Transform GetTbucksButtonHintPos;
    public Transform GetTbucksButtonStartPos;
    public Transform InfoButtonHintPos;
    public Transform InfoButtonStartPos;
    public Transform SpecsSliderHintPos;
    public Transform SpecsSliderStartPos;
    public GameObject SpecsSlider;
    public GameObject ScrolBar;
    public GameObject LevelSelectClippedPanel;
    public UILabel VehicleSpecsLabel;
    public GameObject VehicleSpecsPanel;
    public UILabel PerformanceGrade;
    /// <summary>
    /// Holds "[Locked]" or "[Available]" for the current vehicle; DisplayVehicleSpecs writes it
    /// before putting it into the specs line.
    /// </summary>
    private string Status;
    private string SpecsToDisplay;
    public UILabel AboutLable;
    /// <summary>
    /// Set true by the UpgradeItemNSelected handlers and false by the arrow handlers, so it records
    /// whether the last vehicle change came from an upgrade choice or from browsing.
    /// </summary>
    private bool UpgradeitemPressed;
    public GameObject StoreKitProducts;
    /// <summary>
    /// Static, so the value outlives scene loads. ShowGetMoreButton acts only for "Home" and
    /// "Upgrade"; the SetMode methods below write "Home", "Upgrade", "Credits", "Settings",
    /// "LevelSelect" and "Busy".
    /// </summary>
    public static string MenuMode = "Home";
    public static string ModeBeforeStore = "Home";
    private string SavedMenuMode = "Home";
    private bool ShouldScrollSpecs = true;
    private string SliderToAdjust = "Music";

    /// <summary>
    /// "Busy" while a selection or animation step is running, "Done" once it settles.
    /// SetBumperModeDoneAfterDelay resets it 0.25 s after a step, and BumperModeDone resets it when
    /// a start-button spin finishes.
    /// </summary>
    public static string BumperMode = "Done";

    public Transform LeftArrowButtonHintPos;
    public Transform LeftArrowButtonStartPos;
    public Transform RightArrowButtonHintPos;
    public Transform RightArrowButtonStartPos;
    public Transform SettingsButtonHintPos;
    public Transform SettingsButtonStartPos;
    public Transform StartButtonHintPos;
    public Transform StartButtonStartPos;
    public Transform UpgradeButtonHintPos;
    public Transform UpgradeButtonStartPos;
    public Transform TBucksHintPos;
    public UILabel TotalTbucks;

    public GameObject NextVehicleButton;
    public GameObject PreviousVehicleButton;
    public GameObject ScrollPanel;
    public GameObject ScrollBarCredits;
    public Transform CarTurnTablePos;

    /// <summary>
    /// Reset to false in each Start and set true by the arrow presses and the upgrade item choices.
    /// LevelSelectPressed and SwitchOnHomeButton each pick one of two angles from it.
    /// </summary>
    public static bool VehicleSelectPressed;
    public Transform TheUpgradeButtonsHintPos;
    public Transform TheUpgradeButtonsStartPos;
    public GameObject TheUpGradeButtons;
    public GameObject Home;
    public GameObject Settings;
    public GameObject Credits;


    public GameObject StartButton;
    public GameObject StartButtonLock;
    public GameObject ActualStartButton;
    public GameObject SettingsButton;
    public GameObject CreditsButton;
    public GameObject BuyButton;
    public GameObject BuyButtonCollider;
    public UILabel BuyButtonPrice;
    public GameObject UpgradeButton;
    public GameObject UpgradeButtons;
    public GameObject UpgradeMenu;
    public GameObject UpgradeMenuWidgets;
    public GameObject UpgradeMenuEngine;
    public GameObject UpgradeMenuTransmission;
    public GameObject UpgradeMenuGeneric;
    public UILabel GenericTitle;
    public GameObject GetMoreButton;
    public GameObject LevelSelectScrollBoxGo;
    public Transform VehicleLaunchPos;

    public int CurrentVehicle;

    /// <summary>
    /// Index into Levels.Instance.LevelList, clamped by AdjustLevelsLeft and AdjustLevelsRight to 0
    /// through Count - 1 with no wraparound.
    /// </summary>
    private int LevelSelectIndex;
    /// <summary>
    /// Index into DisplayProducts.AllButtons, moved by AdjustProductsUp and AdjustProductsDown.
    /// </summary>
    private int ProductIndex;
    /// <summary>
    /// Found by name near the end of Start, after several frames of waiting. Every use checks it
    /// for null, because GameObject.Find returns null when no such object exists and the field is
    /// still unset before that point.
    /// </summary>
    private GameObject car_window;
    /// <summary>
    /// Counts the LockVehicleAfterDelay calls still inside their 1.5 s wait; only the call that
    /// brings it back to zero finalises the vehicle.
    /// </summary>
    private int VehicleLockCount;

    /// <summary>
    /// Static flag that Start sets true as its first step.
    /// </summary>
    public static bool inCriticalPhase;

    //Items that can be upgraded
    public GameObject playerItemPrefabWhite;
    public GameObject playerItemPrefabBlack;
    public GameObject playerItemPrefab;

    //Audio
    public static AudioSource Music;
    public static AudioSource[] FxSounds;
    public UISlider MusicSlider;
    public UISlider EffectsSlider;
    private float TimeOfLastInput;
    public GameObject StarPrefab;
    public GameObject BonusRoundPrefab;

    //Curves
    public Camera MainCam;
    public GameObject RotatingWheel;
    public GameObject RotatingWheelBase;
    public GameObject EngineCurve;
    public GameObject GearRatioCurve;
    public Texture2D TorqueCurveTexture;
    public Texture2D TorqueCurveTexture1;
    public Texture2D TorqueCurveTexture2;
    public Texture2D TorqueCurveTexture3;
    public Texture2D TransmissionCurveTexture1;
    public Texture2D TransmissionCurveTexture2;
    public Texture2D TransmissionCurveTexture3;
    public Texture2D EmptyTorqueCurveTexture;
    public Texture2D GearRatioCurveTexture;
    public Texture2D EmptyGearRatioCurveTexture;
    /// <summary>
    /// Recorded in Start. Instance resolves through it, and the start-button spin tweens name it as
    /// their completion target.
    /// </summary>
    private static GameObject ThisGameObject;

    public GameObject[] UpgradeItems;
    /// <summary>
    /// Index into UpgradeItems that wraps at both ends in SelectNextUpgradeItem and
    /// SelectPreviousUpgradeItem.
    /// </summary>
    private int CurrentUpgradeItem;
    public GameObject StorekitScript;
    public GameObject OuyaButtons;
    public GameObject OuyaAButton;
    public GameObject OuyaAButtonClone;
    public GameObject OuyaOButtonClone;
    public GameObject OuyaOButton;

    /// <summary>
    /// Last value the specs auto-scroll tween reported, so the next TweenValue resumes from where
    /// the scroll stopped.
    /// </summary>
    float fromValue;

    public GameObject FreeTBucks;
    public GameObject FacebookFreeButton;
    public GameObject NewsletterFreeButton;
    public GameObject FreeTBucksButton;
    public GameObject ShareFacebookButton;
    public GameObject ViewAdvertButton;

    public UILabel FBText;
    public UILabel NewsletterText;
    public UILabel FBShareText;

    public bool MenuGoButtonAllreadyPressed = false;

    /// <summary>
    /// True while a settings, credits, upgrade or currency panel replaces the home buttons. While
    /// it is set, LockVehicleAfterDelay switches buttons on or off but doesn't slide them into
    /// view.
    /// </summary>
    private bool OtherMenuActive = false;
    [HideInInspector]
    public bool busyPostingToFacebook = false;

    private static Menu instance;

    /// <summary>
    /// Lazily caches the Menu component on ThisGameObject. Start assigns that object, so any read
    /// before Start has run finds it null and throws.
    /// </summary>
    public static Menu Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ThisGameObject.GetComponent<Menu>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Deactivates the current upgrade item, then advances with wraparound: with four items, index
    /// 3 goes back to 0. HighlightUpgradeItem then activates the new item and opens its panel.
    /// </summary>
    private void SelectNextUpgradeItem()
    {
        UpgradeItems[CurrentUpgradeItem].SendMessage("DeActivate");
        if (CurrentUpgradeItem < UpgradeItems.Length - 1)
        {
            CurrentUpgradeItem++;
        }
        else
        {
            CurrentUpgradeItem = 0;
        }

        HighlightUpgradeItem();
    }

    /// <summary>
    /// Only asks for confirmation. The destructive step runs in ReallyResetGame, which the dialog
    /// calls back with the button result.
    /// </summary>
    private void ResetGame()
    {
        ClientInteraction.Instance.DisplayClientMessage("Danger!", "This will reset your entire game. \r\n All settings and purchases will be lost! \r\n Are you sure you want to continue?", true, true, "Cancel", "Reset", ReallyResetGame, true);
    }

    /// <summary>
    /// Does nothing unless the callback flag is true. Otherwise it clears every PlayerPrefs key,
    /// including volumes, vehicle ownership and the free-offer completion flags, and then runs the
    /// LoadLevelPack reset coroutine on this object.
    /// </summary>
    private void ReallyResetGame(bool resetButtonPressed)
    {
        if (resetButtonPressed)
        {
            PlayerPrefs.DeleteAll();
            StartCoroutine(LoadLevelPack.Instance.ResetGame());
        }
    }

    /// <summary>
    /// Mirror of SelectNextUpgradeItem: index 0 wraps to the last item. An empty UpgradeItems array
    /// throws at the first line of either method.
    /// </summary>
    private void SelectPreviousUpgradeItem()
    {
        UpgradeItems[CurrentUpgradeItem].SendMessage("DeActivate");
        if (CurrentUpgradeItem > 0)
        {
            CurrentUpgradeItem--;
        }
        else
        {
            CurrentUpgradeItem = UpgradeItems.Length - 1;
        }
        HighlightUpgradeItem();
    }

    /// <summary>
    /// Builds the handler name from the item's GameObject name, so an item named "Engine" invokes
    /// EngineUpgradeItemClicked below. SendMessage requires a receiver by default, so renaming an
    /// item means renaming its handler too. BumperMode stays busy for 0.25 s.
    /// </summary>
    private void HighlightUpgradeItem()
    {
        BumperMode = "Busy";


        gameObject.SendMessage(UpgradeItems[CurrentUpgradeItem].name + "UpgradeItemClicked");
        UpgradeItems[CurrentUpgradeItem].SendMessage("Activate");
        StartCoroutine(SetBumperModeDoneAfterDelay());
    }

    /// <summary>
    /// Turns the parked vehicle into a driving one. It switches its sounds on, detaches it from its
    /// parent so it no longer follows the turntable, gives full throttle and lowers the centre of
    /// mass to (0, -1.5, 0). The flag is set first because CheckForVehicleStuck reads it before
    /// arming its 10 s watchdog.
    /// </summary>
    public void MenuGoButtonPress()
    {
        MenuGoButtonAllreadyPressed = true;

        Vehicles.Instance.SwitchOnAllSoundsCurrentVehicle();
        Vehicles.CurrentVehicleGO.GetComponent<EngineAudio>().enabled = true;
        Vehicles.CurrentVehicleGO.transform.parent = null;
        Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().accelerator = 1;
        Vehicles.CurrentVehicleGO.rigidbody.centerOfMass = new Vector3(0, -1.5f, 0);
        CameraBehaviour.staticGoButtonPressed();
        StartCoroutine(CheckForVehicleStuck());

    }

    /// <summary>
    /// Hides the Go button; in the skip-to-upgrade path Start calls this one frame after
    /// MenuGoButtonPress.
    /// </summary>
    public void MenuGoButtonRelease()
    {
        GoButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the intro once, checks each frame whether it is still playing (yielding true waits one
    /// frame), then starts the looping track at the music slider's volume. Music is assigned before
    /// the first yield.
    /// </summary>
    IEnumerator IntroMusic()
    {
        Music = GameEngine.PlaySound("MenuIntro", false, true, 1.0f, 1.0f, false, true, false, true);

        while (Music.isPlaying)
        {
            yield return true;
        }

        Music = GameEngine.PlaySound("MenuLoopMain", false, true, 1.0f, 1.0f, true, true, false, true);
        Music.volume = Instance.MusicSlider.value;
    }

    /// <summary>
    /// Runs as a coroutine so it can wait over several frames for vehicle data and the client
    /// message object before spawning the vehicle. Audio and volume setup come first so they are in
    /// place right away.
    /// </summary>
    IEnumerator Start()
    {
        inCriticalPhase = true;

        // StartCoroutine runs IntroMusic at once up to its first yield, so Music already holds the
        // intro source when Music.volume is set a few lines below.
        StartCoroutine(IntroMusic());

        MenuGoButtonAllreadyPressed = false;

        Camera.main.transform.position = CameraStand.position;
        // Has to come before Instance is read for the sliders below, since Instance resolves
        // through this field.
        ThisGameObject = gameObject;

        VehicleChassis.ChassisMode = VehicleChassis.enumChassisMode.MenuDrive;
        VehicleSelectPressed = false;

        // GetFloat returns 0 for a missing key, so on a first run with nothing saved both volumes
        // and sliders start at 0.
        float MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        float FXVolume = PlayerPrefs.GetFloat("FXVolume");
        GameEngine.MusicVolume = MusicVolume;
        GameEngine.FXVolume = FXVolume;
        Music.volume = MusicVolume;
        Instance.MusicSlider.value = MusicVolume;
        Instance.EffectsSlider.value = FXVolume;

        // Waits frame by frame until Vehicles.levelThatWasLoaded matches the scene now loaded; all
        // the vehicle work below runs after this.
        while (Vehicles.levelThatWasLoaded != Application.loadedLevelName)
        {
            yield return true;
        }

        // Removes the free-currency buttons for offers already completed. The share button is
        // switched on only once a Facebook login has been recorded.
        DestroyFreeButtons();

        if (PlayerPrefs.GetInt("FacebookLoginCompleted") != 0)
        {
            ShareFacebookButton.gameObject.SetActive(true);
        }


        // Waits until the client message object exists, since later steps and handlers show
        // messages through ClientInteraction.Instance.
        while (ClientInteraction.ThisGameObject == null)
        {
            yield return true;
        }

        Vehicles.VehicleTransform = VehicleSpawnPos;


        yield return true;

        //Put start vehicle on list if This is the first game
        if (!Vehicles.CurrentVehicle.Active)
        {
            Vehicles.CurrentVehicleIndex = 0;
            Vehicles.CurrentVehicle = Vehicles.Instance.VehicleList[Vehicles.CurrentVehicleIndex];
            Vehicles.CurrentVehicle.Active = true;
            PlayerPrefs.SetInt("LastActiveVehicle", Vehicles.CurrentVehicleIndex);
        }
        yield return true;

        // Spawns the vehicle and parks it: no throttle, chassis off, kinematic body and frozen Z
        // rotation. MenuGoButtonPress or ActivateVehiclePhysics later switch physics back on.
        Vehicles.InstantiateVehicle();

        Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().accelerator = 0f;
        Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = false;
        Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().isKinematic = true;
        Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ;

        SpinStartButton();

        // If we come from upgrade got to store store 
        if (PlayerPrefs.GetInt("SkipToUpgrade") == 1)
        {
            MenuGoButtonPress();
            yield return true;
            MenuGoButtonRelease();
            while (Home.activeSelf == false)
                yield return true;

            Home.gameObject.SetActive(false);
            UpgradeButtonPressed();
            ResetVehicleSpecsScrollbar();

        }
        else
        {
            BringInButtons();
        }

        // The car window is looked up only here. The 3 s wait means the reward labels are filled
        // some time after the buttons start sliding in.
        car_window = GameObject.Find("car_window");
        yield return new WaitForSeconds(3.0f);

        AssignFreeTBucksLabels();
    }

    /// <summary>
    /// Builds the four reward labels from setting blocks, inserting the text as it is: a setting of
    /// "50" gives "Get 50 T-Bucks".
    /// </summary>
    private void AssignFreeTBucksLabels()
    {
        FBText.text = "Get " + GameEngine.GetSettingBlock("Sign In With Facebook Reward") + " T-Bucks";
        FBShareText.text = "Get " + GameEngine.GetSettingBlock("Share on Facebook Reward") + " T-Bucks";
        NewsletterText.text = "Get " + GameEngine.GetSettingBlock("Sign up for Newsletter Reward") + " T-Bucks";
        AdText.text = "Get " + GameEngine.GetSettingBlock("Watch an Advert Reward") + " T-Bucks";
    }

    /// <summary>
    /// For each of the three completion flags, a stored value of exactly 1 destroys the matching
    /// button; any other value, including a missing key (read as 0), leaves it in place. It is
    /// called from Start, when the free panel opens, after rating and once the newsletter signup
    /// completes.
    /// </summary>
    public void DestroyFreeButtons()
    {
        bool StillFreeButtons = false;

        if (PlayerPrefs.GetInt("FacebookLoginCompleted") == 1)
        {
            Destroy(FacebookFreeButton);
        }
        else
        {
            StillFreeButtons = true;
        }

        if (PlayerPrefs.GetInt("NewsletterSignupCompleted") == 1)
        {
            Destroy(NewsletterFreeButton);
        }
        else
        {
            StillFreeButtons = true;
        }

        if (PlayerPrefs.GetInt("SharingOnFaceBook") == 1)
        {
            Destroy(ShareFacebookButton);
        }
        else
        {
            StillFreeButtons = true;
        }
    }

    /// <summary>
    /// Retracts the upgrade view like TakeOutUpgradeMenu but leaves Home where it is. The widgets
    /// are detached from the turntable first, because SwitchOnHomeButton parents them to it.
    /// </summary>
    public void PurchaseTbucksRequested()
    {
        if (car_window != null)
        {
            car_window.SetActive(true);
        }

        UpgradeMenuWidgets.transform.parent = null;
        UpGradeHomeButton.gameObject.SetActive(false);


        // Sends the engine, transmission and generic sub-panels to TheUpgradeButtonsStartPos over
        // 3 s.
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        // iTween accepts a Transform here and tweens towards that transform's position and
        // rotation.
        iTween.MoveTo(UpgradeMenuWidgets.gameObject, iTween.Hash("position", UpGradeStartPos.transform, "time", 3.0f));
        iTween.RotateTo(UpgradeMenuWidgets.gameObject, iTween.Hash("rotation", UpGradeStartPos.transform, "time", 3.0f));

    }


    /// <summary>
    /// Same retraction as PurchaseTbucksRequested, but it also reactivates Home and tweens it back
    /// to GuiHintPos. When that tween completes, HomeTransformCompleted re-enables the side
    /// anchors.
    /// </summary>
    private void TakeOutUpgradeMenu()
    {
        UpgradeMenuWidgets.transform.parent = null;
        UpGradeHomeButton.gameObject.SetActive(false);

        Home.gameObject.SetActive(true);

        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));

        iTween.MoveTo(UpgradeMenuWidgets.gameObject, iTween.Hash("position", UpGradeStartPos.transform, "time", 3.0f));
        iTween.RotateTo(UpgradeMenuWidgets.gameObject, iTween.Hash("rotation", UpGradeStartPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// Clears OtherMenuActive, re-shows the car window that UpgradeButtonPressed hid, then retracts
    /// the upgrade view and brings back the home buttons.
    /// </summary>
    public void HomeButtonPressedFromUpgrade()
    {
        OtherMenuActive = false;
        if (car_window != null)
        {
            car_window.SetActive(true);
        }

        TakeOutUpgradeMenu();
        BringInButtons();
    }

    /// <summary>
    /// Re-enables the colliders of the nine home buttons. BringInButtons calls it before they slide
    /// in, and DisableColliders undoes it in TakeOutButtons so buttons sliding away can't be
    /// tapped.
    /// </summary>
    void EnableColliders()
    {
        Instance.UpgradeButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.BuyButtonCollider.gameObject.GetComponent<Collider>().enabled = true;
        Instance.StartButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.CreditsButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.NextVehicleButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.PreviousVehicleButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.GetMoreButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.FreeTBucksButton.gameObject.GetComponent<Collider>().enabled = true;
        Instance.SettingsButton.gameObject.GetComponent<Collider>().enabled = true;
    }

    void DisableColliders()
    {
        Instance.UpgradeButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.BuyButtonCollider.gameObject.GetComponent<Collider>().enabled = false;
        Instance.StartButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.CreditsButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.NextVehicleButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.PreviousVehicleButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.GetMoreButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.FreeTBucksButton.gameObject.GetComponent<Collider>().enabled = false;
        Instance.SettingsButton.gameObject.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Static, and works entirely through Instance. It tweens every home button to its hint
    /// position over 3 s. For an owned vehicle the start button comes in; otherwise its locked
    /// variant does. Upgrade and Buy both head to the same hint position; LockVehicleAfterDelay
    /// decides which of the two is active.
    /// </summary>
    public static void BringInButtons()
    {
        Instance.EnableColliders();
        iTween.MoveTo(Instance.TotalTbucks.gameObject, iTween.Hash("position", Instance.TBucksHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.UpgradeButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.BuyButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonHintPos.transform, "time", 3.0f));

        if (Vehicles.CurrentVehicle.Active)
        {
            Instance.StartButton.gameObject.SetActive(true);
            iTween.MoveTo(Instance.StartButton.gameObject, iTween.Hash("position", Instance.StartButtonHintPos.transform, "time", 3.0f));
        }
        if (!Vehicles.CurrentVehicle.Active)
        {
            Instance.StartButtonLock.gameObject.SetActive(true);
            iTween.MoveTo(Instance.StartButtonLock.gameObject, iTween.Hash("position", Instance.StartButtonHintPos.transform, "time", 3.0f));
        }
        iTween.MoveTo(Instance.CreditsButton.gameObject, iTween.Hash("position", Instance.InfoButtonHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.NextVehicleButton.gameObject, iTween.Hash("position", Instance.RightArrowButtonHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.PreviousVehicleButton.gameObject, iTween.Hash("position", Instance.LeftArrowButtonHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.GetMoreButton.gameObject, iTween.Hash("position", Instance.GetTbucksButtonHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.FreeTBucksButton.gameObject, iTween.Hash("position", Instance.FreeTbucksButtonHintPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.SettingsButton.gameObject, iTween.Hash("position", Instance.SettingsButtonHintPos.transform, "time", 3.0f));

        Instance.SliderAnimationBringin();
        Instance.AssignAboutText();
    }

    /// <summary>
    /// Joins the long description, a blank line and a version line, giving text such as "You are
    /// playing &lt;App Name&gt; version:&lt;Game Version&gt; on a: &lt;device model&gt;".
    /// </summary>
    void AssignAboutText()
    {
        string AboutLableText = GameEngine.GetSettingBlock("Long Description");

        AboutLableText += "\r\n\r\nYou are playing " + GameEngine.GetSettingBlock("App Name") + " version:" + GameEngine.GetSettingBlock("Game Version") + " on a: " + SystemInfo.deviceModel;
        AboutLable.text = AboutLableText;
    }


    /// <summary>
    /// Stops the specs auto-scroll tween when the scroll bar is pressed; fromValue keeps the last
    /// position for the next TweenValue.
    /// </summary>
    void ScrollBarButtonPressed()
    {
        iTween.Stop(ScrolBar);
    }


    /// <summary>
    /// Slides the specs slider off to its start position and stops the auto-scroll tween, which is
    /// attached to ScrolBar.
    /// </summary>
    void SliderAnimationTakeOut()
    {
        iTween.MoveTo(Instance.SpecsSlider.gameObject, iTween.Hash("position", Instance.SpecsSliderStartPos.transform, "time", 3.0f));

        iTween.Stop(ScrolBar);

    }

    /// <summary>
    /// Slides the specs slider in, rebuilds the specs text and curves, and restarts the
    /// auto-scroll.
    /// </summary>
    void SliderAnimationBringin()
    {
        iTween.MoveTo(Instance.SpecsSlider.gameObject, iTween.Hash("position", Instance.SpecsSliderHintPos.transform, "time", 3.0f));
        Instance.StartCoroutine(Instance.DisplayVehicleSpecs());

        TweenValue();

    }

    /// <summary>
    /// Tweens from the saved value to 1 over a fixed 60 s and restarts from 0 once the end has been
    /// reached. Resuming from 0.4 covers the remaining 0.6 in the full 60 s, so the scroll runs
    /// slower than a fresh start.
    /// </summary>
    void TweenValue()
    {

        if (fromValue == 1)
        {
            fromValue = 0;
        }

        iTween.ValueTo(ScrolBar.gameObject, iTween.Hash("from", fromValue, "to", 1, "time", 60.0f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack"));
    }

    /// <summary>
    /// Each tween step is saved into fromValue, then the scroll view position is reset before the
    /// bar value is applied.
    /// </summary>
    void tweenOnUpdateCallBack(float newValue)
    {
        fromValue = newValue;
        VehicleSpecsPanel.GetComponent<UIScrollView>().ResetPosition();
        ScrolBar.gameObject.GetComponent<UIScrollBar>().scrollValue = newValue;
    }

    /// <summary>
    /// Disables the home button colliders and tweens each button to its start position over 3 s;
    /// the T-Bucks total goes to StartButtonStartPos.
    /// </summary>
    void TakeOutButtons()
    {
        DisableColliders();
        iTween.MoveTo(Instance.TotalTbucks.gameObject, iTween.Hash("position", Instance.StartButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.BuyButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonStartPos.transform, "time", 3.0f));
        if (Vehicles.CurrentVehicle.Active)
        {
            iTween.MoveTo(Instance.StartButton.gameObject, iTween.Hash("position", Instance.StartButtonStartPos.transform, "time", 3.0f));
        }
        if (!Vehicles.CurrentVehicle.Active)
        {
            iTween.MoveTo(Instance.StartButtonLock.gameObject, iTween.Hash("position", Instance.StartButtonStartPos.transform, "time", 3.0f));
        }
        iTween.MoveTo(Instance.UpgradeButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.CreditsButton.gameObject, iTween.Hash("position", Instance.InfoButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.NextVehicleButton.gameObject, iTween.Hash("position", Instance.RightArrowButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.PreviousVehicleButton.gameObject, iTween.Hash("position", Instance.LeftArrowButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.GetMoreButton.gameObject, iTween.Hash("position", Instance.GetTbucksButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.FreeTBucksButton.gameObject, iTween.Hash("position", Instance.FreeTbucksButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(Instance.SettingsButton.gameObject, iTween.Hash("position", Instance.SettingsButtonStartPos.transform, "time", 3.0f));

        Instance.SliderAnimationTakeOut();
    }

    private void SetModeUpgrade()
    {
        MenuMode = "Upgrade";
    }


    /// <summary>
    /// Marks BumperMode busy with no timed reset of its own.
    /// </summary>
    private void LevelSelectAButtonPressed()
    {
        BumperMode = "Busy";
    }

    /// <summary>
    /// Sets the current level and loads the scene named "Level" plus that number, so level 3 loads
    /// "Level3".
    /// </summary>
    public static void LevelSelectValueChanged()
    {
        Levels.SetCurrentLevel(LevelSelect.LevelToLoad);
        LoadLevel("Level" + LevelSelect.LevelToLoad);
    }
    /// <summary>
    /// Clears the camera's Go and spline-lock flags, switches off engine audio and destroys every
    /// AudioSource under the vehicle. It then fades out all sounds over 2 s, shows a "Loading..."
    /// message and fades to black over 3 s before the level loads.
    /// </summary>
    public static void LoadLevel(string Level)
    {
        CameraBehaviour.Instance.GoButtonAlreadyPressed = false;
        CameraBehaviour.cameraLockToSpline = false;

        Vehicles.CurrentVehicleGO.GetComponent<EngineAudio>().enabled = false;

        foreach (AudioSource thisAudio in Vehicles.CurrentVehicleGO.GetComponentsInChildren<AudioSource>())
        {
            Destroy(thisAudio);
        }
        GameEngine.FadeOutAndDestroyAllSounds(2f);

        ClientInteraction.Instance.DisplayClientMessage("Loading...", "", false, false, "", "", null, false, false, true, true);
        LevelLoadFade.FadeAndLoadLevel(Level, Color.black, 3f);



    }

    /// <summary>
    /// Only while a music source exists: it applies the slider to Music, saves it, and reads the
    /// saved value back into GameEngine.MusicVolume.
    /// </summary>
    public void MusicSliderValueChanged()
    {
        if (Music != null)
        {
            Music.volume = Instance.MusicSlider.value;
            PlayerPrefs.SetFloat("MusicVolume", Instance.MusicSlider.value);
            GameEngine.MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        }
    }

    private void CreditsScrollBoxScrollDown()
    {
    }

    private void CreditsScrollBoxScrollUp()
    {
    }

    /// <summary>
    /// Moves right without wrapping: with five levels, index 4 stays at 4 and BumperMode isn't set
    /// busy. HightlightLevelSelection is still called, with equal indices in that case.
    /// </summary>
    private void AdjustLevelsRight()
    {
        int Prev = LevelSelectIndex;
        if (LevelSelectIndex < Levels.Instance.LevelList.Count - 1)
        {
            BumperMode = "Busy";
            LevelSelectIndex++;
            StartCoroutine(SetBumperModeDoneAfterDelay());
        }
        HightlightLevelSelection(Prev, LevelSelectIndex);
    }

    private void HightlightLevelSelection(int Previous, int Next)
    {
    }

    private void AdjustLevelsLeft()
    {
        int Prev = LevelSelectIndex;

        if (LevelSelectIndex > 0)
        {
            BumperMode = "Busy";
            LevelSelectIndex--;
            StartCoroutine(SetBumperModeDoneAfterDelay());
        }
        HightlightLevelSelection(Prev, LevelSelectIndex);
    }

    /// <summary>
    /// Each call waits on its own, so overlapping presses each schedule a reset. A press at 0 s and
    /// another at 0.2 s put BumperMode back to "Done" at 0.25 s, while the second step is still
    /// inside its window.
    /// </summary>
    IEnumerator SetBumperModeDoneAfterDelay()
    {
        yield return new WaitForSeconds(0.25f);
        BumperMode = "Done";
    }

    /// <summary>
    /// Steps the slider chosen by SliderToAdjust down by 0.01; the bound checks use 0 and 1 as the
    /// slider range.
    /// </summary>
    private void AdjustSliderDown()
    {
        if (SliderToAdjust == "Music" && MusicSlider.sliderValue >= 0)
        {
            MusicSlider.sliderValue -= 0.01f;
        }
        if (SliderToAdjust == "FX" && EffectsSlider.sliderValue >= 0)
        {
            EffectsSlider.sliderValue -= 0.01f;
        }
    }

    private void AdjustSliderUp()
    {
        if (SliderToAdjust == "Music" && MusicSlider.sliderValue <= 1)
        {
            MusicSlider.sliderValue += 0.01f;
        }
        if (SliderToAdjust == "FX" && EffectsSlider.sliderValue <= 1)
        {
            EffectsSlider.sliderValue += 0.01f;
        }
    }

    /// <summary>
    /// Unlike the music handler, it saves the FX volume with no null check and reads it back into
    /// GameEngine.FXVolume.
    /// </summary>
    public void EffectsSliderValueChanged()
    {
        PlayerPrefs.SetFloat("FXVolume", Instance.EffectsSlider.value);
        GameEngine.FXVolume = PlayerPrefs.GetFloat("FXVolume");
    }

    /// <summary>
    /// Retracts the home buttons, level select and upgrade view, marks another menu active and sets
    /// MenuMode to busy before the T-Bucks store panel slides in.
    /// </summary>
    public void GetTbucksButtonPressed()
    {
        TakeOutButtons();
        TakeOutLevelselect();
        TakeOutUpgradeMenu();
        OtherMenuActive = true;


        SetModeBusy();

        // The side anchors are switched off so they don't pull the panels back while iTween moves
        // Home away; they come back on only in HomeTransformCompleted.
        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = false;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = false;

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", MainMenuStandPos.transform, "time", 3.0f));
        iTween.MoveTo(GetTbucksMenu.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// Clears OtherMenuActive and destroys every store product child before returning to the home
    /// layout. Destroying children inside the foreach works because Unity defers destruction to the
    /// end of the frame.
    /// </summary>
    public void HomeButtonPressedFromGetTbucks()
    {
        OtherMenuActive = false;
        foreach (Transform child in StoreKitProducts.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        BringInButtons();

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));
        iTween.MoveTo(GetTbucksMenu.gameObject, iTween.Hash("position", GetTBucksStandPos.transform, "time", 3.0f));
    }


    /// <summary>
    /// Logs an analytics event, marks another menu active, sets busy mode, slides the free-offer
    /// panel in, removes offers already completed and retracts the home buttons.
    /// </summary>
    void FreeTbucksButtonPressed()
    {
        GA.API.Design.NewEvent("FreeTbucks:FreeTbucksButtonPressed");

        OtherMenuActive = true;

        SetModeBusy();

        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = false;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = false;

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", MainMenuStandPos.transform, "time", 3.0f));
        iTween.MoveTo(FreeTBucks.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f));
        DestroyFreeButtons();

        TakeOutButtons();
    }

    /// <summary>
    /// Reverses FreeTbucksButtonPressed: the free panel returns to TBucksStandPos and Home comes
    /// back with the anchor-restoring callback.
    /// </summary>
    void HomeButtonPressedFromTbucks()
    {
        OtherMenuActive = false;

        BringInButtons();

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));
        iTween.MoveTo(FreeTBucks.gameObject, iTween.Hash("position", TBucksStandPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// Puts the scroll bar at 0, then resets the view, so the credits open at their start each
    /// time.
    /// </summary>
    void ResetScrollPanel()
    {
        ScrollPanel.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
        ScrollPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Marks another menu active, retracts the home buttons and resets the credits scroll before
    /// sliding Home out and Credits in.
    /// </summary>
    void CreditsButtonClicked()
    {
        OtherMenuActive = true;

        TakeOutButtons();
        ResetScrollPanel();

        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = false;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = false;

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", MainMenuStandPos.transform, "time", 3.0f));
        iTween.MoveTo(Credits.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f));

        iTween.MoveTo(UpgradeButton.gameObject, iTween.Hash("position", UpgradeButtonStartPos.transform, "time", 3.0f));
        iTween.MoveTo(BuyButton.gameObject, iTween.Hash("position", UpgradeButtonStartPos.transform, "time", 3.0f));
    }

    private void SetModeCredits()
    {
        MenuMode = "Credits";
    }

    /// <summary>
    /// Marks another menu active, slides Home out and the settings panel in, then retracts the home
    /// buttons.
    /// </summary>
    void SettingsButtonPressed()
    {
        OtherMenuActive = true;

        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = false;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = false;

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", MainMenuStandPos.transform, "time", 3.0f));
        iTween.MoveTo(Settings.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f));
        TakeOutButtons();
    }

    private void SetModeSettings()
    {
        MenuMode = "Settings";
    }

    /// <summary>
    /// Completion callback of the tweens that return Home to GuiHintPos; it turns the side anchors
    /// back on once Home has arrived.
    /// </summary>
    void HomeTransformCompleted()
    {
        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = true;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = true;
    }

    /// <summary>
    /// Clears OtherMenuActive, brings the home buttons back and swaps Settings out for Home.
    /// </summary>
    void HomeButtonPressedFromSettings()
    {
        OtherMenuActive = false;
        BringInButtons();
        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));
        iTween.MoveTo(Settings.gameObject, iTween.Hash("position", SettingMenuStandPos.transform, "time", 3.0f));
    }

    private void SetModeHome()
    {
        MenuMode = "Home";
    }

    private void SetModeBusy()
    {
        MenuMode = "Busy";
    }

    /// <summary>
    /// Same return pattern as the settings handler, with Credits moving back to CreditsStandPos.
    /// </summary>
    void HomeButtonPressedFromCredits()
    {
        OtherMenuActive = false;
        BringInButtons();
        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));
        iTween.MoveTo(Credits.gameObject, iTween.Hash("position", CreditsStandPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// Opens level select in place of Home. Unlike the other panel handlers it leaves
    /// OtherMenuActive unchanged.
    /// </summary>
    void StartButtonPressed()
    {
        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = false;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = false;

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", MainMenuStandPos.transform, "time", 3.0f));
        iTween.MoveTo(LevelSelectMenu.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f));
        TakeOutButtons();
    }

    private void SetModeLevelSelect()
    {
        MenuMode = "LevelSelect";
    }

    /// <summary>
    /// Resets the vehicle specs view and puts its horizontal bar back at 0.
    /// </summary>
    public void ResetVehicleSpecsScrollbar()
    {
        VehicleSpecsPanel.GetComponent<UIScrollView>().ResetPosition();
        VehicleSpecsPanel.GetComponent<UIScrollView>().horizontalScrollBar.value = 0;
    }

    /// <summary>
    /// Puts the level select bar at 0, then resets the clipped panel's position.
    /// </summary>
    public void ResetLevelSelectScrollbar()
    {
        LevelSelectClippedPanel.GetComponent<UIScrollView>().horizontalScrollBar.value = 0;
        LevelSelectClippedPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    public void BringInLevelSelect()
    {
        iTween.MoveTo(LevelSelectMenu.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f));
    }

    public void TakeOutLevelselect()
    {
        iTween.MoveTo(LevelSelectMenu.gameObject, iTween.Hash("position", LevelSelectStandPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// Slides level select back out and Home back in, re-enabling the anchors when Home arrives.
    /// </summary>
    public void HomeButtonPressedFromLevelSelect()
    {
        BringInButtons();

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));
        iTween.MoveTo(LevelSelectMenu.gameObject, iTween.Hash("position", LevelSelectStandPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// When switching off, the turntable renderers hide at once and Home hides 0.5 s later. When
    /// switching on, Home shows at once and the renderers follow 0.5 s later. The lines after the
    /// wait reapply the final state to all three.
    /// </summary>
    IEnumerator SwitchMainCam(bool OnOff)
    {
        if (!OnOff)
        {
            RotatingWheel.GetComponent<Renderer>().enabled = OnOff;
            RotatingWheelBase.GetComponent<Renderer>().enabled = OnOff;
        }
        else
        {
            Home.SetActive(OnOff);
        }
        yield return new WaitForSeconds(0.5f);

        Home.SetActive(OnOff);
        RotatingWheel.GetComponent<Renderer>().enabled = OnOff;
        RotatingWheelBase.GetComponent<Renderer>().enabled = OnOff;
    }

    /// <summary>
    /// Starts a vehicle change to the left. It clears the upgrade flag, marks that a vehicle was
    /// selected, sets busy mode, hides both start button variants and slides the upgrade button
    /// away before the swap coroutine runs.
    /// </summary>
    void LeftArrowPressed()
    {
        UpgradeitemPressed = false;
        VehicleSelectPressed = true;
        BumperMode = "Busy";
        StartButton.gameObject.SetActive(false);
        StartButtonLock.gameObject.SetActive(false);

        iTween.MoveTo(Instance.UpgradeButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonStartPos.transform, "time", 3.0f));
        StartCoroutine(GetPreviousVehicle());
    }

    /// <summary>
    /// Shows a loading message and waits 0.01 s, so at least one frame passes before the vehicle
    /// swap. It then refreshes the specs, schedules the lock for the new vehicle and clears the
    /// message.
    /// </summary>
    IEnumerator GetPreviousVehicle()
    {
        ClientInteraction.Instance.DisplayClientMessage("", "Loading..", false, false, "", "", null, false, false, true, true);
        yield return new WaitForSeconds(0.01f);
        Vehicles.GetPreviousVehicle(VehicleLaunchPos);
        RefreshSpecs();
        StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
        ClientInteraction.Instance.CancelClientMessage();
    }

    /// <summary>
    /// Switches off input on the ad SDK manager while a button over it is held; the field is
    /// checked for null first.
    /// </summary>
    void ButtonInFrontOfVisualTapPressed()
    {
        if (VisualTapAds.visualTAPSDKManager != null)
        {
            VisualTapAds.visualTAPSDKManager.setInputEnabled(false);
        }
    }

    /// <summary>
    /// Waits one frame after release before giving input back to the ad SDK manager.
    /// </summary>
    IEnumerator ButtonInFrontOfVisualTapReleased()
    {
        yield return true;
        if (VisualTapAds.visualTAPSDKManager != null)
        {
            VisualTapAds.visualTAPSDKManager.setInputEnabled(true);
        }
    }


    /// <summary>
    /// Same sequence as LeftArrowPressed, but for the next vehicle.
    /// </summary>
    private void RightArrowPressed()
    {
        UpgradeitemPressed = false;
        VehicleSelectPressed = true;
        BumperMode = "Busy";
        StartButton.gameObject.SetActive(false);
        StartButtonLock.gameObject.SetActive(false);

        iTween.MoveTo(Instance.UpgradeButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonStartPos.transform, "time", 3.0f));

        StartCoroutine(GetNextVehicle());
    }

    /// <summary>
    /// Mirror of GetPreviousVehicle, using Vehicles.GetNextVehicle.
    /// </summary>
    IEnumerator GetNextVehicle()
    {
        ClientInteraction.Instance.DisplayClientMessage("", "Loading..", false, false, "", "", null, false, false, true, true);
        yield return new WaitForSeconds(0.01f);
        Vehicles.GetNextVehicle(VehicleLaunchPos);
        RefreshSpecs();

        StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
        ClientInteraction.Instance.CancelClientMessage();
    }


    /// <summary>
    /// Static entry point that forwards to LevelSelectPressed on the live instance.
    /// </summary>
    public static void LevelButtonPressed()
    {
        Instance.LevelSelectPressed();
    }

    /// <summary>
    /// Completion callback of the turntable rotation in LevelSelectPressed. It hides Home, detaches
    /// the vehicle and lifts it 0.1 units, turns on the camera spline components and wheel
    /// colliders, and enables the body, chassis, engine and sounds with the brake released.
    /// Throttle comes after 1 s, and the camera locks to the spline after another second.
    /// </summary>
    IEnumerator ActivateVehiclePhysics()
    {
        Home.gameObject.SetActive(false);

        Vehicles.CurrentVehicleGO.transform.parent = null;

        Vehicles.CurrentVehicleGO.transform.position = new Vector3(Vehicles.CurrentVehicleGO.transform.position.x, Vehicles.CurrentVehicleGO.transform.position.y + 0.1f, Vehicles.CurrentVehicleGO.transform.position.z);

        Camera.main.GetComponent<SplineController>().enabled = true;
        Camera.main.GetComponent<SplineInterpolator>().enabled = true;
        foreach (WheelCollider TheWheelCollider in Vehicles.CurrentVehicleChassis.wheelColliders)
        {
            TheWheelCollider.gameObject.SetActive(true);
        }
        // Clearing the constraints and then setting only FreezeRotationZ drops the X freeze that
        // LockVehicleAfterDelay adds.
        Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Vehicles.Instance.SwitchOnAllSoundsCurrentVehicle();
        Vehicles.CurrentVehicleGO.GetComponent<EngineAudio>().enabled = true;
        Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().isKinematic = false;
        Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = true;
        Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().enabled = true;
        Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ;

        Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().brake = 0f;
        yield return new WaitForSeconds(1f);
        Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().accelerator = 1;

        // Picks the centre of mass from rear suspension travel: 0.2 gives (0, 1, 0) and 0.35 gives
        // (0, -1.5, 0). A value of exactly 0.29 matches neither test, so the centre of mass is
        // left as it was.
        if (Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().rearSuspensionDistance < 0.29)
        {
            Vehicles.CurrentVehicleGO.rigidbody.centerOfMass = new Vector3(0.0f, 1f, 0.0f);
        }

        if (Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().rearSuspensionDistance > 0.29)
        {
            Vehicles.CurrentVehicleGO.rigidbody.centerOfMass = new Vector3(0.0f, -1.5f, 0.0f);
        }

        // The single | evaluates both radius reads; a wheel radius above 0.5 at either axle raises
        // the throttle to 1.2.
        if(Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().rearWheelRadius > 0.5f | Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().frontWheelRadius > 0.5f)
        {
            Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().accelerator = 1.2f;
        }

        Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().BreakLight.SetActive(false);
        yield return new WaitForSeconds(1f);
        CameraBehaviour.targetLockToSpline = true;
        CameraBehaviour.cameraLockToSpline = true;

    }

    /// <summary>
    /// Switches TurnTableBehaviour off before iTween takes over the wheel's rotation. It turns the
    /// wheel to one of two fixed local y angles depending on VehicleSelectPressed, and
    /// ActivateVehiclePhysics runs when the turn completes.
    /// </summary>
    private void LevelSelectPressed()
    {
        RotatingWheel.GetComponent<TurnTableBehaviour>().enabled = false;
        if (VehicleSelectPressed == true)
        {
            iTween.RotateTo(RotatingWheel, iTween.Hash("y", 134.1336f, "time", 3.0f, "isLocal", true, "OncompleteTarget", gameObject, "Oncomplete", "ActivateVehiclePhysics"));
        }
        else
        {
            iTween.RotateTo(RotatingWheel, iTween.Hash("y", 0.0f, "time", 3.0f, "isLocal", true, "OncompleteTarget", gameObject, "Oncomplete", "ActivateVehiclePhysics"));
        }

        iTween.MoveTo(LevelSelectMenu.gameObject, iTween.Hash("position", LevelSelectStandPos.transform, "time", 3.0f));
    }

    /// <summary>
    /// Finalises a freshly shown vehicle after 1.5 s. The counter makes only the last overlapping
    /// call act: two arrow presses 0.5 s apart raise it to 2, the first call drops it to 1 and
    /// skips, and the second drops it to 0 and runs. An unowned vehicle gets the Buy button, lock
    /// and price; an owned one gets Upgrade and Start. Either way the vehicle is then frozen as a
    /// static display.
    /// </summary>
    public IEnumerator LockVehicleAfterDelay(GameObject VehicleToLock)
    {
        VehicleLockCount++;
        StartCoroutine(DisplayVehicleSpecs());
        // Freezing X and Z rotation keeps the vehicle from tipping while it still has physics
        // during the wait.
        Vehicles.CurrentVehicleGO.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

        Vector3 Temp = UpgradeButton.transform.localPosition;
        Temp.y = 20;

        iTween.MoveTo(Instance.BuyButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonStartPos.transform, "time", 3.0f));


        string VehicleName = VehicleToLock.name;
        yield return new WaitForSeconds(1.5f);
        VehicleLockCount--;
        if (VehicleLockCount == 0)
        {
            if (!Vehicles.CurrentVehicle.Active)
            {
                Instance.BuyButton.gameObject.SetActive(true);
                Instance.UpgradeButton.gameObject.SetActive(false);
                Instance.StartButton.gameObject.SetActive(false);

                // When another panel is showing, the buttons are only switched on or off here and
                // stay off-screen until BringInButtons runs.
                if (!OtherMenuActive)
                {
                    iTween.MoveTo(Instance.BuyButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonHintPos.transform, "time", 3.0f));
                    Instance.StartButtonLock.gameObject.SetActive(true);
                    iTween.MoveTo(StartButtonLock.gameObject, iTween.Hash("position", StartButtonHintPos.transform, "time", 1.0f));
                    SpinLockedStartButton();
                }
                BuyButtonPrice.text =  "" + Vehicles.CurrentVehicle.Price;
            }
            else
            {
                Instance.BuyButton.gameObject.SetActive(false);
                Instance.UpgradeButton.gameObject.SetActive(true);
                Instance.StartButtonLock.gameObject.SetActive(false);
                SpinLockedStartButton();

                if (!UpgradeitemPressed)
                {
                }
                if (!OtherMenuActive)
                {
                    iTween.MoveTo(Instance.UpgradeButton.gameObject, iTween.Hash("position", Instance.UpgradeButtonHintPos.transform, "time", 3.0f));
                    Instance.StartButton.gameObject.SetActive(true);
                    iTween.MoveTo(StartButton.gameObject, iTween.Hash("position", StartButtonHintPos.transform, "time", 1.0f));
                }
            }

            // Switches off the engine, audio, transmission, control and chassis, deactivates every
            // wheel collider and makes the body kinematic, leaving the vehicle as a still model.
            Vehicles.CurrentVehicleEngine.enabled = false;
            Vehicles.CurrentVehicleGO.GetComponent<EngineAudio>().enabled = false;
            Vehicles.CurrentVehicleGO.GetComponent<VehicleAutoTransmission>().enabled = false;
            Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().enabled = false;
            Vehicles.CurrentVehicleChassis.enabled = false;
            WheelCollider[] WheelColliders;
            WheelColliders = Vehicles.CurrentVehicleGO.GetComponentsInChildren<WheelCollider>();
            foreach (WheelCollider TheWheelCollider in WheelColliders)
            {
                TheWheelCollider.gameObject.SetActive(false);
            }
            Vehicles.CurrentVehicleGO.rigidbody.isKinematic = true;
        }
    }

    /// <summary>
    /// Adds 1080 degrees, three full turns, about local x to both start button variants over 1 s.
    /// Each tween calls BumperModeDone on completion, so it runs twice per spin.
    /// </summary>
    void SpinLockedStartButton()
    {
        iTween.RotateAdd(StartButtonLock.gameObject, iTween.Hash("x", 1080, "time", 1.0f, "easetype", "easeOutSine", "islocal", true,
             "onComplete", "BumperModeDone", "onCompleteTarget", ThisGameObject));
        iTween.RotateAdd(StartButton.gameObject, iTween.Hash("x", 1080, "time", 1.0f, "easetype", "easeOutSine", "islocal", true,
             "onComplete", "BumperModeDone", "onCompleteTarget", ThisGameObject));
    }

    /// <summary>
    /// Despite the name, it doesn't spin anything: it shows the lock for an unowned vehicle,
    /// otherwise hides it, and sets ShouldScrollSpecs.
    /// </summary>
    void SpinStartButton()
    {
        if (Vehicles.CurrentVehicle.Active)
        {
            StartButtonLock.gameObject.SetActive(false);
        }
        else
        {
            StartButtonLock.gameObject.SetActive(true);
            StartButton.gameObject.SetActive(false);
        }

        ShouldScrollSpecs = true;
    }



    /// <summary>
    /// Completion target for the spin tweens; it sets BumperMode back to "Done".
    /// </summary>
    void BumperModeDone()
    {
        BumperMode = "Done";
    }
    /// <summary>
    /// Completion callback of the upgrade widget tween. It shows the home button and parents the
    /// widgets to the turntable so they turn with it. They then rotate to the vehicle's local y (30
    /// stays 30), or to y + 180 (30 becomes 210) when no vehicle selection has been made since
    /// Start.
    /// </summary>
    void SwitchOnHomeButton()
    {
        UpGradeHomeButton.gameObject.SetActive(true);
        UpgradeMenuWidgets.transform.parent = RotatingWheel.transform;
        if (VehicleSelectPressed == true)
        {
            iTween.RotateTo(UpgradeMenuWidgets.gameObject, iTween.Hash("y", Vehicles.CurrentVehicleGO.transform.localEulerAngles.y, "time", 1.0f, "isLocal", true));
        }
        else
        {
            iTween.RotateTo(UpgradeMenuWidgets.gameObject, iTween.Hash("y", Vehicles.CurrentVehicleGO.transform.localEulerAngles.y + 180.0f, "time", 1.0f, "isLocal", true));
        }
    }

    /// <summary>
    /// Opens the upgrade view. It marks another menu active, retracts the home buttons, slides Home
    /// out and the widgets in (SwitchOnHomeButton runs on arrival), redraws all three torque and
    /// transmission curve textures for the current vehicle and hides the car window.
    /// </summary>
    void UpgradeButtonPressed()
    {
        OtherMenuActive = true;

        TakeOutButtons();

        MainMenuLeft.gameObject.GetComponent<UIAnchor>().enabled = false;
        MainMenuRight.gameObject.GetComponent<UIAnchor>().enabled = false;

        iTween.MoveTo(Home.gameObject, iTween.Hash("position", MainMenuStandPos.transform, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuWidgets.gameObject, iTween.Hash("position", UpGradeHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "SwitchOnHomeButton"));

        DrawTorqueCurve(1);
        DrawTorqueCurve(2);
        DrawTorqueCurve(3);

        DrawTransmissionCurve(1);
        DrawTransmissionCurve(2);
        DrawTransmissionCurve(3);

        if (car_window != null)
        {
            car_window.SetActive(false);
        }


    }

    /// <summary>
    /// Sets busy mode for 0.25 s and acts only for an unowned vehicle. A successful Coins.Purchase
    /// logs the sale, activates the vehicle, spawns it at the launch position and runs the lock and
    /// start-button updates; a failed purchase shakes the coin display.
    /// </summary>
    void BuyButtonPressed()
    {
        BumperMode = "Busy";
        StartCoroutine(SetBumperModeDoneAfterDelay());
        if (!Vehicles.CurrentVehicle.Active)
        {
            if (Coins.Purchase(Vehicles.CurrentVehicle.Price))
            {
                // Send analytics that this Vehicle was purchased.
                GA.API.Design.NewEvent("UpgradePurchases:Vehicles:" + Vehicles.CurrentVehicle.VehicleName);

                Vehicles.ActivateVehicle();
                Vehicles.VehicleTransform = VehicleLaunchPos;
                Vehicles.InstantiateVehicle();
                StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
                SpinStartButton();
            }
            else
            {
                Coins.ShakeCoins();
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// In "Home" or "Upgrade" mode, snaps the Get More button to a fixed start point and tweens it
    /// over 0.5 s to that mode's end point; in any other mode it does nothing.
    /// </summary>
    public static void ShowGetMoreButton()
    {
        if (MenuMode == "Home")
        {
            Vector3 Temp = Instance.GetMoreButton.transform.position;
            Temp.y = 4.298665f;
            Temp.x = 0.8412808f;
            Instance.GetMoreButton.transform.position = Temp;
            iTween.MoveTo(Instance.GetMoreButton, iTween.Hash("y", 7.150649f, "x", 0.8412808f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
        }
        if (MenuMode == "Upgrade")
        {
            Vector3 Temp = Instance.GetMoreButton.transform.position;
            Temp.y = 7.786134f;
            Temp.x = -2.769305f;
            Instance.GetMoreButton.transform.position = Temp;
            iTween.MoveTo(Instance.GetMoreButton, iTween.Hash("y", 4.710448f, "x", -2.769305f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
        }
    }

    /// <summary>
    /// Static entry point that restarts DisplayVehicleSpecs on the live instance.
    /// </summary>
    public static void RefreshSpecs()
    {
        Instance.StartCoroutine(Instance.DisplayVehicleSpecs());


    }

    /// <summary>
    /// Waits frame by frame until a vehicle chassis exists, then builds the single-line specs
    /// string, with wide spacing between fields, that the auto-scroll moves across. The final drive
    /// ratio uses "F1", so 3.456 prints as 3.5. The torque and gear ratio textures are drawn two
    /// frames apart.
    /// </summary>
    IEnumerator DisplayVehicleSpecs()
    {
        while (Vehicles.CurrentVehicleChassis == null)
        {
            yield return true;
        }

        if (!Vehicles.CurrentVehicle.Active)
        {
            Status = "[Locked]";
        }
        else
        {
            Status = "[Available]";
        }

        PerformanceGrade.text = Vehicles.CurrentVehicle.PerformanceGrade + " Performance";

        SpecsToDisplay = "--------------------     Vehicle:     " + Vehicles.CurrentVehicle.VehicleName + "    " + Status + "    Drive Type:    " + Vehicles.CurrentVehicleChassis.driveType + "    Mass:    " + Vehicles.CurrentVehicleGO.rigidbody.mass + " Ton    Suspension Distance:    " + Vehicles.CurrentVehicleChassis.frontSuspensionDistance + "    Diff Type:    " + Vehicles.CurrentVehicleChassis.diffType + "    Front Spring:    " + Vehicles.CurrentVehicleChassis.frontSpring + "    Front Damper:    " + Vehicles.CurrentVehicleChassis.frontDamper + "    Rear Spring:    " + Vehicles.CurrentVehicleChassis.rearSpring + "    Rear Damper:    " + Vehicles.CurrentVehicleChassis.rearDamper + "    Front Wheel Radius:    " + Vehicles.CurrentVehicleChassis.frontWheelRadius + "    Gears:    " + Vehicles.CurrentVehicleEngine.numberOfGears + "    Final Drive Ratio:    " + Vehicles.CurrentVehicleEngine.finalDriveRatio.ToString("F1") + "    --------------------";
        VehicleSpecsLabel.text = SpecsToDisplay;

        // Uses the same four bounds (0, 6000, 0, 800) as DrawTorqueCurve; the returned string
        // isn't used here.
        string MaxTorque = DrawAnimationCurve.Draw(Vehicles.CurrentVehicleEngine.torqueCurve, EmptyTorqueCurveTexture, TorqueCurveTexture, 0.0f, 6000.0f, 0.0f, 800.0f);
        yield return true;

        yield return true;

        DrawAnimationCurve.Draw(Vehicles.CurrentVehicleEngine.gearRatios, EmptyGearRatioCurveTexture, GearRatioCurveTexture, 0.0f, 6.0f, 0.0f, 7.0f);
    }

    /// <summary>
    /// Watchdog started by MenuGoButtonPress. If the turntable trigger hasn't fired within 10 s, it
    /// cancels the crash state, tweens the vehicle to the turntable over 1 s, parents it there with
    /// a fixed rotation, forces the trigger, and fires its exit 3 s later.
    /// </summary>
    IEnumerator CheckForVehicleStuck()
    {
        if (MenuGoButtonAllreadyPressed)
        {
            yield return new WaitForSeconds(10f);

            if (TurnTableTrigger.Instance.AllreadyTriggered == false)
            {
                Debug.Log("ForceCarPos");
                Vehicles.CurrentVehicleChassis.cancelCrash = true;
                iTween.MoveTo(Vehicles.CurrentVehicleGO, iTween.Hash("Position", CarTurnTablePos, "Time", 1.0f));
                Vehicles.CurrentVehicleGO.transform.parent = CarTurnTablePos.transform;

                // Code to revert the rotation of the vehicle, just in case it lands on it's top.
                Vehicles.CurrentVehicleGO.transform.localEulerAngles = new Vector3(0.0000001067217f, -110.68f, 0.0f);

                TurnTableTrigger.Instance.ForceTrigger();
                yield return new WaitForSeconds(3f);
                TurnTableTrigger.Instance.CallOnTriggerExit();

            }
        }

    }
    private void Update()


    { }

    /// <summary>
    /// Plays the button sound and tweens each direct child of UpgradeMenu to local y 2.3 over 0.2
    /// s. The test reads world y, while the tween targets local y.
    /// </summary>
    private void RemovePreviousUpgradeMenu()
    {
        GameEngine.PlaySoundPitch("ButtonSound");

        foreach (Transform ChildPart in UpgradeMenu.transform)
        {
            Vector3 SomeVector = ChildPart.position;
            if (SomeVector.y != 2.3f)
            {
                iTween.MoveTo(ChildPart.gameObject, iTween.Hash("y", 2.3f, "time", 0.2f, "easetype", "easeOutSine", "islocal", true));
            }
        }
    }

    /// <summary>
    /// Only 1, 2 or 3 pick a texture and engine prefab array; any other number leaves the array
    /// null and throws at the indexing step. Each array needs an entry for the current vehicle
    /// index. A temporary instance is spawned to read its torque curve, drawn, then destroyed, and
    /// the text from DrawAnimationCurve.Draw is returned.
    /// </summary>
    private string DrawTorqueCurve(int EngineNumber)
    {
        Texture2D Texture = null;
        GameObject[] VehicleEngine = null;

        if (EngineNumber == 1)
        {
            Texture = TorqueCurveTexture1;
            VehicleEngine = Vehicles.Instance.VehicleEngine1;
        }

        if (EngineNumber == 2)
        {
            Texture = TorqueCurveTexture2;
            VehicleEngine = Vehicles.Instance.VehicleEngine2;
        }

        if (EngineNumber == 3)
        {
            Texture = TorqueCurveTexture3;
            VehicleEngine = Vehicles.Instance.VehicleEngine3;
        }

        GameObject CurveEngine = Instantiate(VehicleEngine[Vehicles.CurrentVehicleIndex]) as GameObject;


        AnimationCurve TorqueCurve = CurveEngine.GetComponent<SpareEngine>().torqueCurve;

        string MaxTorque = DrawAnimationCurve.Draw(TorqueCurve, EmptyTorqueCurveTexture, Texture, 0.0f, 6000.0f, 0.0f, 800.0f);

        Destroy(CurveEngine);
        return MaxTorque;

    }

    /// <summary>
    /// Same selection rule as DrawTorqueCurve (1 to 3, indexed by the current vehicle), reading
    /// SpareGearbox gear ratios with the gear-ratio bounds; it returns nothing.
    /// </summary>
    private void DrawTransmissionCurve(int TransmissionNumber)
    {
        Texture2D Texture = null;
        GameObject[] VehicleTransmission = null;

        if (TransmissionNumber == 1)
        {
            Texture = TransmissionCurveTexture1;
            VehicleTransmission = Vehicles.Instance.VehicleTransmission1;
        }
        if (TransmissionNumber == 2)
        {
            Texture = TransmissionCurveTexture2;
            VehicleTransmission = Vehicles.Instance.VehicleTransmission2;
        }
        if (TransmissionNumber == 3)
        {
            Texture = TransmissionCurveTexture3;
            VehicleTransmission = Vehicles.Instance.VehicleTransmission3;
        }

        GameObject CurveTransmission = Instantiate(VehicleTransmission[Vehicles.CurrentVehicleIndex]) as GameObject;

        AnimationCurve TransmissionCurve = CurveTransmission.GetComponent<SpareGearbox>().gearRatios;
        DrawAnimationCurve.Draw(TransmissionCurve, EmptyGearRatioCurveTexture, Texture, 0.0f, 6.0f, 0.0f, 7.0f);

        Destroy(CurveTransmission);
    }

    /// <summary>
    /// Brings the engine panel in and sends the other two out, selects the engine products, then
    /// draws each torque curve. Each curve is drawn again to put its returned text into product
    /// descriptions 1 to 3.
    /// </summary>
    void EngineUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Engine",UpgradeMenuEngine);

        DrawTorqueCurve(1);
        DrawTorqueCurve(2);
        DrawTorqueCurve(3);

        Products.SetValue(1,DrawTorqueCurve(1),"Description");
        Products.SetValue(2,DrawTorqueCurve(2), "Description");
        Products.SetValue(3,DrawTorqueCurve(3), "Description");
    }

    /// <summary>
    /// Same panel swap for transmissions; its descriptions are fixed labels rather than text from
    /// the curve drawing.
    /// </summary>
    void TransmissionUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Transmission", UpgradeMenuTransmission);

        DrawTransmissionCurve(1);
        DrawTransmissionCurve(2);
        DrawTransmissionCurve(3);

        Products.SetValue(1, "Transmission 1", "Description");
        Products.SetValue(2, "Transmission 2" , "Description");
        Products.SetValue(3, "Transmission 3" , "Description");
    }

    /// <summary>
    /// The suspension, damper, spring and wheel radius items share one generic panel: each moves it
    /// in, selects products under its own name and writes the same name into the title.
    /// </summary>
    void SuspensionUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));


        DisplayUpgradeMenu("Suspension", UpgradeMenuGeneric);

        GenericTitle.text = "Suspension";

    }


    /// <summary>
    /// Sets the product menu name and panel on Products before SetCurrentProducts runs.
    /// </summary>
    void DisplayUpgradeMenu(string TheMenuItem, GameObject UpgradeMenuGo)
    {
        Products.CurrentProductMenuItem = TheMenuItem;
        Products.CurrentProductMenu = UpgradeMenuGo;
        Products.SetCurrentProducts();
    }

    void FrontDamperUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Front Damper", UpgradeMenuGeneric);

        GenericTitle.text = "Front Damper";
    }

    void FrontSpringUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Front Spring", UpgradeMenuGeneric);
        GenericTitle.text = "Front Spring";
    }

    private void FrontWheelRadiusUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Front Wheel Radius", UpgradeMenuGeneric);
        GenericTitle.text = "Front Wheel Radius";
    }

    private void RearWheelRadiusUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Rear Wheel Radius", UpgradeMenuGeneric);
        GenericTitle.text = "Rear Wheel Radius";
    }

    void RearDamperUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Rear Damper", UpgradeMenuGeneric);
        GenericTitle.text = "Rear Damper";
    }

    void RearSpringUpgradeItemClicked()
    {
        iTween.MoveTo(UpgradeMenuGeneric, iTween.Hash("position", TheUpgradeButtonsHintPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuEngine, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));
        iTween.MoveTo(UpgradeMenuTransmission, iTween.Hash("position", TheUpgradeButtonsStartPos.position, "time", 3.0f));

        DisplayUpgradeMenu("Rear Spring", UpgradeMenuGeneric);
        GenericTitle.text = "Rear Spring";
    }

    /// <summary>
    /// Parents the vehicle to the turntable mount, then places it at the world origin, since
    /// position is world space.
    /// </summary>
    void ChangeCarPosParent()
    {
        Vehicles.CurrentVehicleGO.gameObject.transform.parent = CarTurnTablePos.transform;
        Vehicles.CurrentVehicleGO.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Clears the client message after 3 s.
    /// </summary>
    IEnumerator CancelClientMessage()
    {
        yield return new WaitForSeconds(3.0f);
        ClientInteraction.Instance.CancelClientMessage();
    }

    /// <summary>
    /// Each of the three item handlers reparents the vehicle, marks an upgrade choice and a vehicle
    /// selection, sets busy mode for 0.25 s, and passes its number to Products.SelectItem.
    /// </summary>
    private void UpgradeItem1Selected()
    {
        ChangeCarPosParent();

        UpgradeitemPressed = true;
        VehicleSelectPressed = true;
        BumperMode = "Busy";

        StartCoroutine(SetBumperModeDoneAfterDelay());
        UpgradeItemSelected(1);
    }

    private void UpgradeItem2Selected()
    {
        ChangeCarPosParent();

        UpgradeitemPressed = true;
        VehicleSelectPressed = true;
        BumperMode = "Busy";

        StartCoroutine(SetBumperModeDoneAfterDelay());
        UpgradeItemSelected(2);
    }

    private void UpgradeItem3Selected()
    {
        ChangeCarPosParent();
  
        UpgradeitemPressed = true;
        VehicleSelectPressed = true;
        BumperMode = "Busy";

        StartCoroutine(SetBumperModeDoneAfterDelay());
        UpgradeItemSelected(3);
    }

    private void UpgradeItemSelected(int Item)
    {
        Products.SelectItem(Item);
    }

    /// <summary>
    /// Parks the menu object at y = 100, keeping its x and z.
    /// </summary>
    public static void Hide()
    {
        Vector3 temp = Instance.transform.position;
        temp.y = 100f;
        Instance.transform.position = temp;
    }

    /// <summary>
    /// Sets busy mode for 0.25 s and asks the store script object, by message name, to show the
    /// T-Bucks products.
    /// </summary>
    void GetMoreButtonPressed()
    {
        BumperMode = "Busy";

        StartCoroutine(SetBumperModeDoneAfterDelay());

        StorekitScript.SendMessage("ShowProductsTBucks");
    }

    private void ProductDisplayComplete(string SomeString)
    {
    }

    /// <summary>
    /// Stops the pulse on the previous button and resets its scale, then starts a 0.5 s ping-pong
    /// pulse of 1.05 on the next button. The button clone is reparented onto that button, placed at
    /// local (2, 2, -0.1) and tweened to (2, 0, -0.1). With equal indices the same button's pulse
    /// restarts.
    /// </summary>
    private void HightlightProduct(int Previous, int Next)
    {
        GameObject PreviousProduct = DisplayProducts.AllButtons[Previous];

        iTween.Stop(PreviousProduct);
        PreviousProduct.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        OuyaOButtonClone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        GameObject NextProduct = DisplayProducts.AllButtons[Next];

        iTween.ScaleBy(NextProduct, iTween.Hash("amount", new Vector3(1.05f, 1.05f, 1.05f), "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "looptype", "pingPong"));

        OuyaOButtonClone.transform.parent = NextProduct.transform;

        Vector3 Temp = OuyaOButtonClone.transform.position;
        Temp.x = 2.0f;
        Temp.y = 2.0f;
        Temp.z = -0.1f;
        OuyaOButtonClone.transform.localPosition = Temp;

        Temp.x = 2.0f;
        Temp.y = 0.0f;
        Temp.z = -0.1f;
        iTween.MoveTo(OuyaOButtonClone,iTween.Hash( "position", Temp, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));


    }

    /// <summary>
    /// Moves one product back, stopping at 0; the highlight is refreshed even when the index
    /// doesn't change.
    /// </summary>
    private void AdjustProductsDown()
    {
        int Prev = ProductIndex;
        if (ProductIndex > 0)
        {
            BumperMode = "Busy";
            ProductIndex--;
            StartCoroutine(SetBumperModeDoneAfterDelay());
        }
        HightlightProduct(Prev, ProductIndex);
    }

    /// <summary>
    /// The index rises only while below Count - 2: with five product buttons the highest index this
    /// reaches is 3.
    /// </summary>
    private void AdjustProductsUp()
    {
        int Prev = ProductIndex;
        if (ProductIndex < DisplayProducts.AllButtons.Count - 2)
        {
            BumperMode = "Busy";
            ProductIndex++;
            StartCoroutine(SetBumperModeDoneAfterDelay());
        }
        HightlightProduct(Prev, ProductIndex);
    }

    /// <summary>
    /// Hides the menu, then drops the free-offer panel from local y -1.47 to -6.3 over 0.5 s.
    /// </summary>
    private void ShowFreeScreen()
    {
        Hide();
        Vector3 temp = FreeTBucks.transform.localPosition;
        temp.y = -1.47f;
        FreeTBucks.transform.localPosition = temp;
        iTween.MoveTo(FreeTBucks, iTween.Hash("y", -6.3f, "time", 0.5f,  "easetype", "easeOutSine", "islocal", true));
    }

    /// <summary>
    /// Parks the free panel at local y = 100 and restores the master volume through
    /// FadeMasterVolume, as the no-advert path does.
    /// </summary>
    void HideFreeMenu()
    {
        Vector3 temp = FreeTBucks.transform.localPosition;
        temp.y = 100f;
        FreeTBucks.transform.localPosition = temp;
		GameEngine.FadeMasterVolume(1.0f, 1.0f);
    }

    void HideFreeTBucks()
    {
    }

    /// <summary>
    /// Opens the rating flow, grants 250 coins and records GameWasRated straight away, without
    /// waiting for any rating result, then refreshes the free buttons.
    /// </summary>
    void RateButtonPressed()
    {
        LevelLoadFade.RateThisAppNow(false);
        Coins.AddCoins(250);
        PlayerPrefs.SetInt("GameWasRated", 1);
        DestroyFreeButtons();
    }

    void CancelFreeMenuButtonPressed()
    {
    }


    /// <summary>
    /// Polls every frame until the newsletter flag is non-zero, then removes that button. It keeps
    /// running for as long as the flag stays 0.
    /// </summary>
    IEnumerator WaitForClientInterAction()
    {
        while (PlayerPrefs.GetInt("NewsletterSignupCompleted") == 0)
        {
            yield return true;
        }

        DestroyFreeButtons();
    }

    /// <summary>
    /// Brings the home buttons back and returns Home, with the anchors restored on arrival.
    /// </summary>
    public void	NewsletterSignUpCancleButtonPressed()
    {
        BringInButtons();
        iTween.MoveTo(Home.gameObject, iTween.Hash("position", GuiHintPos.transform, "time", 3.0f, "OnCompleteTarget", gameObject, "OnComplete", "HomeTransformCompleted"));
    }

    /// <summary>
    /// Logs the press, moves the free panel away and opens the two-field signup prompt.
    /// </summary>
    void NewsletterSignUpPressed()
    {
        GA.API.Design.NewEvent("FreeTbucks:NewsletterSignUpPressed");
        iTween.MoveTo(FreeTBucks.gameObject, iTween.Hash("position", TBucksStandPos.transform, "time", 3.0f));

        DisplayNewsLetterSignUp();
    }

    /// <summary>
    /// With a video available, shows it with RewardAdvertising as the callback and logs the view.
    /// Otherwise it restores the volume and shows a message with a single "Later" button.
    /// </summary>
    void ViewAdvertisement()
    {
		Debug.Log("ViewingAdvert");
        if (Advertising.videoAdvertAvailable())
        {
			Debug.Log("AdvertIsAvailble");
            Advertising.ShowVideoAdvertWithReward(RewardAdvertising);

            GA.API.Design.NewEvent("Advertising:FreeTBucksVideo");
        }
        else
        {
            // Raise the volume again
            GameEngine.FadeMasterVolume(1, 1);
            // Let the player know that there are no videos in the queue!
			ClientInteraction.Instance.DisplayClientMessage("No Adverts available","There are currently no adverts in the que, please try again later!",true,false,"Later","",null,true);
        }
    }


    /// <summary>
    /// Grants the reward only when the callback says so. int.Parse throws if the reward setting
    /// isn't a whole number.
    /// </summary>
    void RewardAdvertising(bool shouldReward)
    {
        if (shouldReward)
        {

            int rewardCoins = int.Parse(GameEngine.GetSettingBlock("Watch an Advert Reward"));

            // Let's give our player their well deserved reward!!!
            Coins.AddCoins(rewardCoins);
			Debug.Log("Reward Coins: "+rewardCoins);
        }
        else
        {
			Debug.Log("AdvertWasInterupted");
        }
    }


    /// <summary>
    /// Reads the share text and links from setting blocks, logs the press, and marks the Facebook
    /// helper busy before posting the link.
    /// </summary>
    void ShareOnFaceBook()
    {
        string shortDescrition = GameEngine.GetSettingBlock("Short Description");
        string url = GameEngine.GetSettingBlock("Facebook Link");
        string pictureUrl = GameEngine.GetSettingBlock("Icon Link");

        GA.API.Design.NewEvent("FreeTbucks:ShareOnFaceBook");

        Debug.Log("Posting Link To Facebook");

        FacebookRaldalia.Instance.busyPostingFacebookFeed = true;
        FacebookRaldalia.PostLinkToFeed(GameEngine.GetSettingBlock("App Name"), shortDescrition, url, "Click here to see it in action!", pictureUrl);
    }

    /// <summary>
    /// Logs the press and starts the Facebook login flow through the helper's free-currency entry
    /// point.
    /// </summary>
    void SignInWithFacebook()
    {
        GA.API.Design.NewEvent("FreeTbucks:SignInWithFacebook");

        FacebookRaldalia.Instance.FacebookLoginFromFreeTbucks();
    }

    /// <summary>
    /// Callback of the signup prompt. A submit when ClientInteraction reports ready passes both
    /// fields on, clears the ready flag, returns home and starts watching for completion. A submit
    /// before that only triggers the prompt's shake check, and a cancel returns home.
    /// </summary>
    void ClientPromtButtonPressed(bool Submitted, string inputbox1, string inputbox2)
    {
        if (Submitted)
        {
            if (ClientInteraction.Instance.ReadyToSubmit)
            {
                Debug.Log("Info To Be Submitted");

                ClientInteraction.Instance.twoFieldPromptTextEntered(inputbox1, inputbox2);
                ClientInteraction.Instance.ReadyToSubmit = false;
                NewsletterSignUpCancleButtonPressed();
                StartCoroutine(WaitForClientInterAction());
            }
            else
            {
                ClientInteraction.Instance.CheckForShake();
            }
        }
        else
        {
            NewsletterSignUpCancleButtonPressed();
        }
    }

    /// <summary>
    /// Shows the two-field input box with the device name as one of its initial values; replies
    /// arrive in ClientPromtButtonPressed.
    /// </summary>
    void DisplayNewsLetterSignUp()
    {
        ClientInteraction.Instance.DisplayClientInputBox("Newsletter Signup", "Name", "Email Address", SystemInfo.deviceName, "Required", true, ClientPromtButtonPressed);
    }


    void NewsLetterSignup()
    {
    }



}
