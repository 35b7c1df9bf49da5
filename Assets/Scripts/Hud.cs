/*
 * Runs the in-level heads-up display by tweening UI objects on and off screen with iTween. Start
 * brings in the driving buttons. Pausing, failing or finishing brings in a level control panel
 * with earned stars, and the button handlers either resume play or fade to another scene. The
 * static LevelControlStatus tracks the panel: Not Showing, then Bringing in when requested,
 * Showing when the pause panel's Resume tween ends, Taking Out on resume, and Not Showing again
 * when the driving buttons' pause tween ends. Other scripts reach the component through the static
 * Instance, which needs Start to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hud : MonoBehaviour
{

    public static GameObject Car;
    public GameObject GoButton;
    public GameObject Gas;
    public GameObject StopButton;
    public GameObject LeanLeftButton;
    public GameObject LeanRightButton;
    public GameObject Lean;
    public GameObject Hint;
    public GameObject PauseButton;
    public GameObject ResumeButton;
    public GameObject UpgradeButton;
    public GameObject GamePausedHeading;
    public GameObject GameFailedHeading;
    public GameObject LevelCompletedHeading;
    public GameObject StarsBackground;
    public GameObject LevelControlBackground;
    public GameObject StarPrefab;
    public GameObject QuitButton;
    public GameObject RetryButton;
    public GameObject NextButton;
    public GameObject AllLevelsCompleted;
    public GameObject AllLevelCompletedHeading;
    public GameObject RefreshButton;
	public GameObject StarBackGround2;
	public GameObject StarHeadings;
	private GameObject Brakelight;
	public GameObject LevelControlRoot;
	public GameObject GuiCamera;
	/// <summary>
	/// Read by ResumeButtonPressed, so the timer restarts on resume only once this flag is true.
	/// </summary>
	[HideInInspector]
	public bool LevelAllReadyStarted = false;
		
	/// <summary>
	/// Static, so it survives scene loads; the LevelCompleted panel sets it when no Coin-tagged
	/// object remains, and Start clears it at its end.
	/// </summary>
	public static bool AllCoinsCollected = false;
    public UILabel TimeToBeat;

    /// <summary>
    /// Guards HideHint so the hint is tweened away only once; Start sets it back to true for each
    /// level.
    /// </summary>
    public static bool ShowHint = true;

    /// <summary>
    /// Recorded by Start and used by Instance and as the onCompleteTarget of tweens, so those
    /// callbacks reach this object.
    /// </summary>
    private static GameObject ThisGameObject;
    

    // Use this for initialization
    IEnumerator Start()
    {
        // Start runs as a coroutine; this must be set first because Instance, HideHint and the
        // tween callbacks all rely on it.
        ThisGameObject = gameObject;

        // Yields one frame at a time until TimeCounter has registered itself, since
        // TimeCounter.Instance is read on the next line.
        while (TimeCounter.ThisGameObject == null)
        {
            yield return true;
        }

        // CRLF breaks stack "Beat", "Time" and the formatted target time on three lines of the
        // label.
        TimeToBeat.text = "Beat\r\nTime\r\n" + TimeCounter.Instance.FormatTime(Levels.CurrentLevel.RequiredTimeToComplete);

        ShowHint = true;

        // Passing true also slides the hint in; the pause button's tween completion here sets
        // LevelControlStatus to Not Showing about 1.5 s in.
        BringInButtons(true);

        yield return new WaitForSeconds(3f);
        // Substring(5) drops the first five characters of the scene name, so scene "Level7", as
        // NextButtonPressed builds it, shows "Level 7"; a name shorter than five characters would
        // throw.
        ClientInteraction.Instance.DisplayClientMessage("Level " + Application.loadedLevelName.Substring(5), string.Empty, false, false, string.Empty, string.Empty, null, false, false, false,false, false);
        yield return new WaitForSeconds(2f);
        ClientInteraction.Instance.CancelClientMessage();

		// Cleared only after the five seconds of waits above, once the level message is gone.
		AllCoinsCollected = false;

    }


    private static Hud instance= null;

    /// <summary>
    /// Lazily fetches the component from ThisGameObject; before Start has run that field is null
    /// and this throws. Unity's null check also reports a destroyed component as null, so after a
    /// scene reload the cache is filled again.
    /// </summary>
    public static Hud Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ThisGameObject.GetComponent<Hud>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Panel state: Not Showing, Bringing in, Showing, Taking Out. Static, so it carries over
    /// between scenes until a tween callback or RetryButtonPressed resets it.
    /// </summary>
    public static string LevelControlStatus= "Not Showing";

    public static void HideHint()
    {
        // The flag makes repeated calls harmless; Stop cancels any delayed slide-in from
        // BringInButtons before the hint is sent up to y 586.53.
        if (ShowHint)
        {
            ShowHint = false;

            iTween.Stop(Instance.Hint);
            iTween.MoveTo(Instance.Hint, iTween.Hash("y", 586.53f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
        }


    }

    /// <summary>
    /// The parameter hides the static ShowHint and only decides whether the hint slides in; it does
    /// not change the field.
    /// </summary>
    public void BringInButtons(bool ShowHint)
    {

        // Staggered timing: Go and Stop take 0.5 s, the lean buttons 1.5 s, the hint starts after
        // 1.5 s and takes 2 s, and refresh and pause start after 1 s.
        iTween.MoveTo(GoButton, iTween.Hash("y", 0f, "time", .5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(StopButton, iTween.Hash("y", -0.06f, "time", .5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(LeanLeftButton, iTween.Hash("y", 0f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(LeanRightButton, iTween.Hash("y", 0f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));

        if (ShowHint)
        {
            Hint.SetActive(true);
            iTween.MoveTo(Hint, iTween.Hash("y", -786.56f, "time", 2f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
        }

        iTween.MoveTo(RefreshButton, iTween.Hash("y", 662.89f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1f));

        // When the pause button lands (1 s delay plus 0.5 s), iTween calls LevelControlIsOut on
        // ThisGameObject, which marks the panel Not Showing and lets ShowLevelControls act again.
        iTween.MoveTo(PauseButton, iTween.Hash("y", 662.39f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1f, "onComplete", "LevelControlIsOut", "onCompleteTarget", ThisGameObject));
    }

    void LevelControlIsOut()
    {
        LevelControlStatus = "Not Showing";
    }
    /// <summary>
    /// Moves the driving buttons, hint, pause and refresh off screen without deactivating them, so
    /// BringInButtons can tween them back.
    /// </summary>
    public void TakeOutButtons()
    {

        iTween.MoveTo(GoButton, iTween.Hash("y", -544.3083f, "time", .5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(StopButton, iTween.Hash("y", -544.3083f, "time", .5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(LeanLeftButton, iTween.Hash("y", -544.3083f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(LeanRightButton, iTween.Hash("y", -544.3083f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(Hint, iTween.Hash("y", 586.53f, "time", 2f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(PauseButton, iTween.Hash("y", 920.81f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(RefreshButton, iTween.Hash("y", 920.81f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));

    }

    void DisableButtons()
    {

        GoButton.SetActive(false);
        StopButton.SetActive(false);
        LeanLeftButton.SetActive(false);
        LeanRightButton.SetActive(false);
        Hint.SetActive(false);
        PauseButton.SetActive(false);
    }
    
    /// <summary>
    /// Callback for the message from WaitForSoundsToFade: accepting fades into the Menu scene and
    /// fades all sounds over 1 s; declining reactivates LevelControlRoot, which that coroutine hid.
    /// </summary>
    void MessageButtonPressed(bool Accepted)
    {

        if (Accepted)
        {
            ClientInteraction.Instance.CancelClientMessage();
            LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 3);
            GameEngine.FadeOutAndDestroyAllSounds(1f);
        }
        else
        {
            LevelControlRoot.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Started by the AllLevelsCompleted panel: after 3.5 s it fades existing sounds and plays
    /// applause, then offers the menu 5 s later if fewer level packs are purchased than listed.
    /// </summary>
    private IEnumerator WaitForSoundsToFade()
    {
        yield return new WaitForSeconds(3.5f);
        GameEngine.FadeOutAndDestroyAllSounds(1f);
        GameEngine.PlaySound("ApplauseWave",false, true, 1, 1, true, true, true, true);
        
        // Counts the lines in the Level Packs setting block; splitting on '\n' yields at least one
        // element, so an empty block counts as one pack. Example: three lines with
        // LatestLevelpackPurchased 2 shows the message, and 3 does not; a missing key reads as 0.
        int amountOfAvailableLevelpacks = GameEngine.GetSettingBlock("Level Packs", PlayerPrefs.GetString("LevelPackSettings")).Split("\n"[0]).Length;
        Debug.Log("amountOfAvailableLevelpacks:" + amountOfAvailableLevelpacks + " - LatestLevelpackPurchased: " + PlayerPrefs.GetInt("LatestLevelpackPurchased"));

        if (PlayerPrefs.GetInt("LatestLevelpackPurchased") < amountOfAvailableLevelpacks)
        {


            yield return new WaitForSeconds(5f);

            ClientInteraction.Instance.DisplayClientMessage("New Levelpack", "Congratulations! You have completed this levelpack" + "\r\n" + "Click 'Menu' to go to the menu in order to purchase more levelpacks.", false, true, "Back", "Menu", MessageButtonPressed, true);

            // Hides the panel while the message is up; MessageButtonPressed restores it if the
            // player declines.
            LevelControlRoot.gameObject.SetActive(false);

        }

    }

    /// <summary>
    /// Mode is "LevelCompleted", "AllLevelsCompleted", "Pause" or "Failed". Each adds its own
    /// heading and buttons, and every call also brings in the backgrounds, stars area, star
    /// headings, quit and retry. Any other string animates only those shared parts.
    /// </summary>
    public void BringInLevelControl(string Mode)
    {

        iTween.MoveTo(LevelControlBackground, iTween.Hash("y", 3457.453f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(StarBackGround2, iTween.Hash("y", 3573.375f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));

        if (Mode == "LevelCompleted")
        {
            iTween.MoveTo(LevelCompletedHeading, iTween.Hash("y", 4013.437f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", .3f));

            // The next level is activated before the check below, so completing a level normally
            // reveals the Next button.
            Levels.ActivateNextLevel();

            if (Levels.NextLevelIsActive() == true)
            {
                iTween.MoveTo(NextButton, iTween.Hash("y", 2994.75f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));

            }

            //if current level is 4, show the next level button
            if (Levels.CurrentLevelIndex == 4){

                iTween.MoveTo(NextButton, iTween.Hash("y", 2994.75f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
            
            }

            // Star 1 is earned by finishing at all. Scale is set before parenting, and assigning
            // parent keeps world scale; localPosition is set after, so it is relative to
            // StarsBackground. x -378.75, 19.86 and 402.87 place stars 1, 2 and 3 from left to
            // right.
            Levels.SetStar1();
            GameObject star1 = Instantiate(StarPrefab) as GameObject;
            star1.transform.localScale = new Vector3(0.3799006f, 0.3704f, 0.3704f);
            star1.transform.parent = StarsBackground.transform;
            star1.transform.localPosition = new Vector3(-378.75f, 0f, 0f);

            // FindGameObjectsWithTag returns only active objects, so star 2 is earned when no
            // active Coin-tagged object is left in the scene.
            GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");
            if (Coins.Length == 0)
            {

                Levels.SetStar2();
                GameObject star2 = Instantiate(StarPrefab) as GameObject;
                star2.transform.localScale = new Vector3(0.3799006f, 0.3704f, 0.3704f);
                star2.transform.parent = StarsBackground.transform;
                star2.transform.localPosition = new Vector3(19.86f, 0f, 0f);
                AllCoinsCollected = true;
            }
            // Strict comparison: finishing exactly at the required time does not earn star 3,
            // while 41.9 s against 42 s does.
            if (Levels.CurrentLevel.TimeToCompleteThisLevel < Levels.CurrentLevel.RequiredTimeToComplete)
            {
                Levels.SetStar3();
                GameObject star3 = Instantiate(StarPrefab) as GameObject;
                star3.transform.localScale = new Vector3(0.3799006f, 0.3704f, 0.3704f);
                star3.transform.parent = StarsBackground.transform;
                star3.transform.localPosition = new Vector3(402.87f, 0f, 0f);
            }
           
        }


        // Same star awards as LevelCompleted, but no next level is activated and AllCoinsCollected
        // is not set here.
        if (Mode == "AllLevelsCompleted")
        {

            iTween.MoveTo(AllLevelsCompleted, iTween.Hash("y", 3594.571f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
            iTween.MoveTo(AllLevelCompletedHeading, iTween.Hash("y", 4013.437f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", .3f));

            StartCoroutine(WaitForSoundsToFade());

            Levels.SetStar1();

            GameObject star1 = Instantiate(StarPrefab) as GameObject;
            star1.transform.localScale = new Vector3(0.3799006f, 0.3704f, 0.3704f);
            star1.transform.parent = StarsBackground.transform;
            star1.transform.localPosition = new Vector3(-378.75f, 0f, 0f);

            GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");
            if (Coins.Length == 0)
            {

                Levels.SetStar2();
                GameObject star2 = Instantiate(StarPrefab) as GameObject;
                star2.transform.localScale = new Vector3(0.3799006f, 0.3704f, 0.3704f);
                star2.transform.parent = StarsBackground.transform;
                star2.transform.localPosition = new Vector3(19.86f, 0f, 0f);
            }
            if (Levels.CurrentLevel.TimeToCompleteThisLevel < Levels.CurrentLevel.RequiredTimeToComplete)
            {
                Levels.SetStar3();
                GameObject star3 = Instantiate(StarPrefab) as GameObject;
                star3.transform.localScale = new Vector3(0.3799006f, 0.3704f, 0.3704f);
                star3.transform.parent = StarsBackground.transform;
                star3.transform.localPosition = new Vector3(402.87f, 0f, 0f);
            
            }
           
        }


        if (Mode == "Pause")
        {
            // Only the pause panel brings in the upgrade button, which slides in after 2 s to a
            // fixed x as well as y.
            iTween.MoveTo(UpgradeButton, iTween.Hash("y", 3379.078f,"x",836.4141f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 2f));
            iTween.MoveTo(GamePausedHeading, iTween.Hash("y", 4021.922f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", .3f));

            if (Levels.NextLevelIsActive() == true)
            {
                // Reactivated here before moving it in; the other modes only move it.
                NextButton.SetActive(true);
                iTween.MoveTo(NextButton, iTween.Hash("y", 2994.75f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
            }


        }

        // Skipped once EndCollider reports the level completed, so a failure after finishing shows
        // no failed heading or Next button, although the shared elements below still come in.
        if (Mode == "Failed" && EndCollider.LevelCompleted == false)
        {
            iTween.MoveTo(GameFailedHeading, iTween.Hash("y", 4007.906f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", .3f));

            if (Levels.NextLevelIsActive() == true)
            {
                iTween.MoveTo(NextButton, iTween.Hash("y", 2994.75f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
            }
        }

        iTween.MoveTo(StarsBackground, iTween.Hash("y", 3675.328f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", .3f));
        iTween.MoveTo(StarHeadings, iTween.Hash("y", 3410.062f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", .5f));
        iTween.MoveTo(QuitButton, iTween.Hash("y", 2994.75f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1f));
        iTween.MoveTo(RetryButton, iTween.Hash("y", 2998.64f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.25f));

        // Only pause mode brings in Resume, and its completion callback is the only path to
        // Showing. After the other modes the status stays Bringing in, so ShowLevelControls
        // ignores further calls and ResumeButtonPressed does nothing.
        if (Mode == "Pause")
        {
            iTween.MoveTo(ResumeButton, iTween.Hash("y", 647.9531f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "delay", 2f, "onComplete", "LevelControlIsIn", "onCompleteTarget", ThisGameObject));
        }

    }

    void LevelControlIsIn()
    {
        LevelControlStatus = "Showing";
    }
    /// <summary>
    /// Returns the panel, headings, stars area, buttons and backgrounds to their resting positions;
    /// called from ResumeButtonPressed.
    /// </summary>
    void TakeOutLevelControl()
    {

        iTween.MoveTo(LevelControlBackground, iTween.Hash("y", 1856.437f, "time", .5f, "easetype", "easeOutSine", "islocal", true));


        iTween.MoveTo(LevelCompletedHeading, iTween.Hash("y", 4.18f, "time", .5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(GamePausedHeading, iTween.Hash("y", 2462.578f, "time", .5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(GameFailedHeading, iTween.Hash("y", 4.17f, "time", .5f, "easetype", "easeOutSine", "islocal", true));


        iTween.MoveTo(StarsBackground, iTween.Hash("y", 2038.594f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(QuitButton, iTween.Hash("y", 1396.172f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(RetryButton, iTween.Hash("y", 1400.062f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(NextButton, iTween.Hash("y", 1396.172f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(ResumeButton, iTween.Hash("y", 923.4375f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

        iTween.MoveTo(UpgradeButton, iTween.Hash("y", 1805.344f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

		iTween.MoveTo(StarHeadings, iTween.Hash("y", 1790.203f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

		iTween.MoveTo(StarBackGround2, iTween.Hash("y", 1951.359f, "time", .5f, "easetype", "easeOutSine", "islocal", true));

    }

    /// <summary>
    /// Order: stop the car and request the pause panel, then pause the timer, then hide the hint.
    /// </summary>
    public void PauseButtonPressed()
    {
        PromptForUpgrade();
        TimeCounter.Instance.PauseCounter();
        HideHint();

    }

    /// <summary>
    /// Freezes the current vehicle (sounds off, brake light on, full brake, chassis script
    /// disabled, rigidbody asleep) before showing the pause panel; ResumeButtonPressed turns
    /// sounds, brake light, chassis and rigidbody back on.
    /// </summary>
    void PromptForUpgrade()
    {

        Vehicles.Instance.SwitchOffAllSoundsCurrentVehicle();
		Vehicles.CurrentVehicleGO.GetComponent<VehicleControl> ().BreakLight.SetActive (true);
		Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().brake= 1f;
		Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis> ().enabled = false;
		Vehicles.CurrentVehicleGO.GetComponent<Rigidbody> ().Sleep ();
		ShowLevelControls ("Pause");

    }

    void YesButtonPressed()
    {
        
        Upgrade();
    }

    void NotNowButtonPressed()
    {

        // Slides the upgrade button away and, when the tween ends, deactivates it and its children
        // through DisableNotNowButton; ShowLevelControls does nothing unless the status is Not
        // Showing.
        iTween.MoveTo(UpgradeButton, iTween.Hash("y", -158.9782f, "time", .5f, "easetype", "easeOutSine", "islocal", true, "onComplete", "DisableNotNowButton", "onCompleteTarget", ThisGameObject));
        ShowLevelControls("Pause");

    }

    void DisableNotNowButton()
    {
        GameEngine.SetActiveRecursively(UpgradeButton.transform, false);

    }

    /// <summary>
    /// The status check drops calls while the panel is coming in or shown, and the status is set
    /// before the tweens start so calls made during them are ignored too.
    /// </summary>
    public void ShowLevelControls(string Mode)
    {
        if (LevelControlStatus == "Not Showing")
        {
            LevelControlStatus = "Bringing in";

             TakeOutButtons();
             BringInLevelControl(Mode);

        }
    }

    /// <summary>
    /// Acts only once the pause panel has fully arrived: it hides the panel, brings the driving
    /// buttons back without the hint, and undoes the freeze from PromptForUpgrade.
    /// </summary>
    void ResumeButtonPressed()
    {

        if (LevelControlStatus == "Showing")
        {
            LevelControlStatus = "Taking Out";
            TakeOutLevelControl();
            BringInButtons(false);
            Vehicles.Instance.SwitchOnAllSoundsCurrentVehicle();
            Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().BreakLight.SetActive(false);
            Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = true;
            LevelControlRoot.gameObject.SetActive(true);
            Vehicles.CurrentVehicleGO.GetComponent<Rigidbody> ().WakeUp ();
            // The timer restarts only if the level had already started, so resuming before the
            // start leaves it stopped.
            if(LevelAllReadyStarted==true){
                TimeCounter.Instance.StartCounter ();
            }

        }
    }

    /// <summary>
    /// Disables EngineAudio and every AudioSource on the vehicle's root object; sources on child
    /// objects are left as they are.
    /// </summary>
    public void SwitchoffCarSounds()
    {
        Vehicles.CurrentVehicleGO.GetComponent<EngineAudio> ().enabled = false;
        AudioSource[] Components = Vehicles.CurrentVehicleGO.GetComponents<AudioSource> ();

        foreach (AudioSource Sorc in Components) {
            Sorc.enabled = false;
            
        }
    }


    /// <summary>
    /// Clears the level play flag, fades sounds over 0.8 s, silences the car and hides the GUI
    /// camera, then fades into Menu under a Loading message.
    /// </summary>
    public void QuitButtonPressed()
    {
        LevelBehavior.Instance.PlayLevelMain = false;
        GameEngine.FadeOutAndDestroyAllSounds(.8f);
        SwitchoffCarSounds();
        GuiCamera.gameObject.SetActive(false);
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 3);
        ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false, false, string.Empty, string.Empty, null, false, false, true,true, false);
    }

    /// <summary>
    /// Only resets the panel status, so ShowLevelControls accepts the next request.
    /// </summary>
    void RetryButtonPressed()
    {
        LevelControlStatus = "Not Showing";
    }
    
    /// <summary>
    /// Sets the prompt text TurnTableTrigger shows, then takes the same path as Upgrade.
    /// </summary>
    public void UpgradeButtonPressed()
    {
        TurnTableTrigger.upgradeMessageToDisplay = "Please tap on one of the upgrade items" + "\r\n" + "below to customize your vehicle";
        Upgrade();
    }

    /// <summary>
    /// Same shutdown steps as QuitButtonPressed, but it sets the SkipToUpgrade preference to 1
    /// before loading Menu, so the menu scene can read it.
    /// </summary>
    public void Upgrade()
    {
		LevelBehavior.Instance.PlayLevelMain = false;
		GameEngine.FadeOutAndDestroyAllSounds(.8f);
		SwitchoffCarSounds();
		ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false, false, string.Empty, string.Empty, null, false, false, true,true, false);
		GuiCamera.gameObject.SetActive(false);
        ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false, false, string.Empty, string.Empty, null, false, false, true,true, false);
        PlayerPrefs.SetInt("SkipToUpgrade",1);
        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 3);
    }

    /// <summary>
    /// Ignores Accepted: it turns the GUI camera back on and hides the message root.
    /// </summary>
    void ClientMessageCancelButton(bool Accepted)
    {
        GuiCamera.SetActive(true);
        ClientInteraction.Instance.ClientMessageRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// After the same shutdown steps as quitting, makes the next level current and loads scene
    /// "Level" plus its name; for example, "8" loads "Level8", which Start later shows as "Level
    /// 8".
    /// </summary>
    void NextButtonPressed()
    {
        Debug.Log("LevelListFromNextButton: " + Levels.Instance.LevelList.Count);
        LevelBehavior.Instance.PlayLevelMain = false;
        GameEngine.FadeOutAndDestroyAllSounds(.8f);
        SwitchoffCarSounds();
        ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false, false, string.Empty, string.Empty, null, false, false, true,true, false);
        GuiCamera.gameObject.SetActive(false);
        string LevelName = Levels.NextLevelName();
        Levels.SetCurrentLevel(LevelName);
        Debug.Log("NextLevel:" + LevelName);
        LevelLoadFade.FadeAndLoadLevel("Level" + LevelName, Color.black, 3);
    }


    public static void DisplayCoins()
    {
    }
}
