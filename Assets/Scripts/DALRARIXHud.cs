/*
 * Drives the in-level HUD. On start it shows the target time, slides the top and bottom level GUI
 * in and flashes the level number. Later it swaps that GUI for a level-control panel laid out for
 * one of four modes. Pause and resume freeze and unfreeze the current vehicle's rigidbody and the
 * timer around that swap. Level completion awards up to three stars and records them through
 * Levels, and Quit and Next fade sounds out before loading the menu or the next level scene.
 * Instance is valid only after Start has run.
 */
using System.Collections;
using UnityEngine;

public class DALRARIXHud : MonoBehaviour
{
	public GameObject PauseButton;
	public GameObject GamePausedHeading;
	public GameObject GameFailedHeading;
	public GameObject LevelCompletedHeading;
	public GameObject StarPrefab;
	public GameObject QuitButton;
	public GameObject NextButton;
	public GameObject AllLevelsCompleted;
	public GameObject AllLevelCompletedHeading;
	public GameObject RefreshButton;
	public GameObject StarHeadings;
	
	GameObject Brakelight;
	
	/// <summary>
	/// Set in Start, and the Instance getter looks its component up on it.
	/// </summary>
	static GameObject ThisGameObject;
	
	public GameObject LevelControlRoot;
	public GameObject GuiCamera;
	public GameObject LevelGUITop;
	public GameObject LevelGUIBottom;
	
	public GameObject ResumeButton;

	/// <summary>
	/// Read by ResumeButtonPressed, which restarts the timer on resume only when this is true.
	/// </summary>
	[HideInInspector]
	public bool LevelAllReadyStarted = false;
	/// <summary>
	/// Set when no Coin-tagged objects remain at level completion, and cleared again at the end of
	/// Start's intro, three seconds in.
	/// </summary>
	public static bool AllCoinsCollected = false;

    public UILabel TimeToBeat;

	static DALRARIXHud instance;
	public static GameObject Car = null;
	
	public static DALRARIXHud Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ThisGameObject.GetComponent<DALRARIXHud>();
			}
			return instance;
		}
	}
	
	IEnumerator Start()
	{
		ThisGameObject = this.gameObject;

        // Stacks the label over three lines, for example Beat, Time and 45 for a required time of
        // 45.
        TimeToBeat.text = "Beat\r\nTime\r\n" + Levels.CurrentLevel.RequiredTimeToComplete;
		
		yield return new WaitForSeconds(1);
		
		//	brings in the level GUI
		BringInLevelGUI();
		
		//	Shows that the level has started
		ClientInteraction.Instance.DisplayClientMessage("Level " + Application.loadedLevelName.Substring(5), string.Empty, false, false, string.Empty, string.Empty, null);
		// Keeps the level-number message up for two seconds before cancelling it. The number is
		// the scene name minus its first five characters, so Level12 gives 12.
		yield return new WaitForSeconds(2);
		ClientInteraction.Instance.CancelClientMessage();
		
		
		AllCoinsCollected = false;
	}
	
	/// <summary>
	/// Hides the level GUI and the panel, then hands the restart to LevelBehavior.
	/// </summary>
	void RetryButtonPressed()
	{
		TakeOutLevelGUI();
		TakeOutLevelControl();
		LevelBehavior.Instance.RestartButtonPressed();
	}
	
	/// <summary>
	/// Hides every heading and the Next and all-levels objects, returning the panel to a neutral
	/// state.
	/// </summary>
	void DisableLevelControl()
	{
		LevelCompletedHeading.SetActive(false);
		AllLevelCompletedHeading.SetActive(false);
		GamePausedHeading.SetActive(false);
		GameFailedHeading.SetActive(false);
		NextButton.SetActive(false);
		AllLevelsCompleted.SetActive(false);
		// Moves the all-levels panel back down off-screen, so a later AllLevelsCompleted mode can
		// slide it up to y 416.57 again.
		iTween.MoveTo(AllLevelsCompleted, iTween.Hash("y", -1617.563f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
	}
	
	/// <summary>
	/// When Accepted is true, replaces the current message with an under-construction dialog that
	/// uses this same method as its callback. Any other answer reactivates the panel.
	/// </summary>
	void MessageButtonPressed(bool Accepted)
	{
		if (Accepted)
		{	
			Debug.Log("Take Me To LevelPackMenu");
			ClientInteraction.Instance.CancelClientMessage();
			ClientInteraction.Instance.DisplayClientMessage("Debug Mode", "This section is under constuction.\r\nWill be available soon." , true, false, "Back",  string.Empty, MessageButtonPressed);
		}
		if (!Accepted)
		{
			// Restores the panel root that WaitForSoundsToFade deactivated.
			LevelControlRoot.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Waits 3.5 s, fades all sounds over one second and plays applause. Five seconds later it
	/// shows the levelpack message and deactivates the panel root.
	/// </summary>
	IEnumerator WaitForSoundsToFade()
	{
		yield return new WaitForSeconds(3.5f);
		GameEngine.FadeOutAndDestroyAllSounds(1);
		GameEngine.PlaySound("ApplauseWave",false,true);
		yield return new WaitForSeconds(5);
		ClientInteraction.Instance.DisplayClientMessage("New Levelpack", "Congratulations! You have completed this levelpack\r\nClick 'Menu' to go to the menu in order to purchase more levelpacks." , false, true, "Back",  "Menu", MessageButtonPressed, false);
		LevelControlRoot.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Mode picks the layout: LevelCompleted, AllLevelsCompleted, Pause or Failed, and any other
	/// string changes nothing. Only the LevelCompleted branch slides the panel in itself; for
	/// Pause, PauseButtonPressed does the sliding.
	/// </summary>
	public void BringInLevelControl(string Mode)
	{
		if (Mode == "LevelCompleted")
		{
			iTween.MoveTo(LevelControlRoot, iTween.Hash("y", 16.03125f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
			TakeOutLevelGUI();
			ResumeButton.SetActive(false);
			LevelCompletedHeading.SetActive(true);
			AllLevelCompletedHeading.SetActive(false);
			GamePausedHeading.SetActive(false);
			GameFailedHeading.SetActive(false);
			// Unlocks the next level before checking it, so Next appears whenever the unlock took
			// effect.
			Levels.ActivateNextLevel();
			if (Levels.NextLevelIsActive())
			{
				NextButton.SetActive(true);
			}
			
			//	STAR 1
	 		Levels.SetStar1();
			// Star 1 comes with any completion. Each star is a StarPrefab copy parented to the
			// panel and placed in one of three columns, at local x -185.39, 30.38 and 249.55.
			GameObject star1 = Instantiate(StarPrefab) as GameObject;
        	star1.transform.parent = LevelControlRoot.transform;
        	star1.transform.localScale = new Vector3(290.7545f, 290.7545f, 290.7545f);
			star1.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        	star1.transform.localPosition = new Vector3(-185.3902f, 142.4279f, 0f);
			
			//	STAR 2
			GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");
			// Star 2 needs no Coin-tagged object left. FindGameObjectsWithTag returns only active
			// objects, so coins that were deactivated or destroyed count as collected.
			if (Coins.Length == 0)
			{
				Levels.SetStar2();
				GameObject star2 = Instantiate(StarPrefab) as GameObject;
        		star2.transform.parent = LevelControlRoot.transform;
        		star2.transform.localScale = new Vector3(290.7545f, 290.7545f, 290.7545f);
				star2.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        		star2.transform.localPosition = new Vector3(30.38291f, 142.4279f, 0f);
				AllCoinsCollected = true;
			}
			
			//	STAR 3
			if (Levels.CurrentLevel.TimeToCompleteThisLevel < Levels.CurrentLevel.RequiredTimeToComplete)
			{
				// Star 3 needs a strictly faster time; a time equal to the required one earns
				// nothing.
				Levels.SetStar3();
				GameObject star3 = Instantiate(StarPrefab) as GameObject;
        		star3.transform.parent = LevelControlRoot.transform;
        		star3.transform.localScale = new Vector3(290.7545f, 290.7545f, 290.7545f);
				star3.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        		star3.transform.localPosition = new Vector3(249.5533f, 142.4279f, 0f);
			}
			
		}			
		
		if (Mode == "AllLevelsCompleted")
		{
			// Activates the all-levels panel, then slides it up after a 1.5 s delay.
			AllLevelsCompleted.SetActive(true);
			iTween.MoveTo(AllLevelsCompleted, iTween.Hash("y", 416.57f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
			AllLevelCompletedHeading.SetActive(true);
			LevelCompletedHeading.SetActive(false);
			GamePausedHeading.SetActive(false);
			GameFailedHeading.SetActive(false);
			ResumeButton.SetActive(false);
			
			// Runs the applause and levelpack-message sequence alongside the star setup below.
			StartCoroutine(WaitForSoundsToFade());
			//	STAR 1
   			Levels.SetStar1();
			// Stars here keep the prefab's own scale and rotation and sit at x -378.75, 19.86 and
			// 402.87. They follow the same award rules as LevelCompleted.
			GameObject star1 = (GameObject)Instantiate(StarPrefab);
         	star1.transform.parent = AllLevelsCompleted.transform;
         	star1.transform.localPosition = new Vector3(-378.75f, 0f, 0f);
			
			//	STAR 2
			GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");
			if (Coins.Length == 0)
			{
				Levels.SetStar2();
				GameObject star2 = Instantiate(StarPrefab) as GameObject;
         		star2.transform.parent = AllLevelsCompleted.transform;
         		star2.transform.localPosition = new Vector3(19.86f, 0f, 0f);
			}
			
			//	STAR 3
			if (Levels.CurrentLevel.TimeToCompleteThisLevel < Levels.CurrentLevel.RequiredTimeToComplete)
			{
				Levels.SetStar3();
				GameObject star3 = Instantiate(StarPrefab) as GameObject;
         		star3.transform.parent = AllLevelsCompleted.transform;
         		star3.transform.localPosition = new Vector3(402.87f, 0f, 0f);
			}
		}
		
		//	from pause
		if (Mode == "Pause")
		{
			// Only Pause shows Resume, and this branch does not move the panel.
			ResumeButton.SetActive(true);
			GamePausedHeading.SetActive(true);
			GameFailedHeading.SetActive(false);
			AllLevelCompletedHeading.SetActive(false);
			if (Levels.NextLevelIsActive())
			{
				NextButton.SetActive(true);
			}
		}
		if (Mode == "Failed")
		{
			// Failed shows its heading and hides Resume but leaves the panel position to the
			// caller.
			GameFailedHeading.SetActive(true);
			LevelCompletedHeading.SetActive(false);
			AllLevelCompletedHeading.SetActive(false);
			GamePausedHeading.SetActive(false);
			ResumeButton.SetActive(false);
			if (Levels.NextLevelIsActive())
			{
				NextButton.SetActive(true);
			}
		}
	}
	
	void TakeOutLevelControl()
	{
		// Slides the panel far below view to y -2024.06, then resets its headings and buttons.
		iTween.MoveTo(LevelControlRoot, iTween.Hash("y", -2024.063f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		DisableLevelControl();
	}
	
	void BringInLevelGUI()
	{
		// Both halves slide in after 0.2 s, the top to y 716.34 and the bottom to y -713.07.
		iTween.MoveTo(LevelGUITop, iTween.Hash("y", 716.3376f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.2f));
		iTween.MoveTo(LevelGUIBottom, iTween.Hash("y", -713.0701f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.2f));
	}
	
	void TakeOutLevelGUI()
	{
		// Slides both halves off-screen, to y 1186.45 and y -1336.64, with no delay.
		iTween.MoveTo(LevelGUITop, iTween.Hash("y", 1186.453f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(LevelGUIBottom, iTween.Hash("y", -1336.641f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
	}
	
	IEnumerator PauseButtonPressed()
	{
		// Stops the timer first, so time spent paused is not counted.
		TimeCounter.Instance.PauseCounter();
		Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().BreakLight.SetActive(false);
		// FreezePosition leaves rotation free; ResumeButtonPressed clears the constraint with
		// None.
		Vehicles.CurrentVehicleGO.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		TakeOutLevelGUI();
		ShowLevelControls("Pause");
		// Lets the level GUI finish its 0.5 s slide-out before the panel slides in.
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(LevelControlRoot, iTween.Hash("y", 16.03125f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
	}
	
	public void ShowLevelControls(string Mode)
	{
		BringInLevelControl(Mode);
		// Vehicle sounds are switched off for every mode, after the panel is set up.
		Vehicles.Instance.SwitchOffAllSoundsCurrentVehicle();
	}
	
	void ResumeButtonPressed()
	{
		// Reverses the pause: the panel goes out, the level GUI comes in, and vehicle sounds and
		// chassis control return.
		TakeOutLevelControl();
		BringInLevelGUI();

		Vehicles.Instance.SwitchOnAllSoundsCurrentVehicle();
		
		Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().BreakLight.SetActive(false);
		Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = true;
		LevelControlRoot.gameObject.SetActive(true);
		
		// Clearing the constraints and waking the rigidbody lets a body that went to sleep while
		// frozen resume simulating at once.
		Vehicles.CurrentVehicleGO.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().WakeUp();
		if (LevelAllReadyStarted)
		{
			TimeCounter.Instance.StartCounter();
		}
	}

	public void QuitButtonPressed()
	{
		// Stops the level loop, fades sounds over 0.8 s and hides the GUI camera, then fades to
		// the Menu scene over three seconds behind a Loading message.
		LevelBehavior.Instance.PlayLevelMain = false;
		GameEngine.FadeOutAndDestroyAllSounds(0.8f);
		GuiCamera.gameObject.SetActive(false);
		LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 3);
		ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false, false, string.Empty, string.Empty, null, false, false, true, true, false);

	}
	
	void ClientMessageCancelButton(bool Accepted)
	{
		// Undoes the camera hide done by Quit and Next and hides the message root; Accepted is
		// ignored.
		GuiCamera.SetActive(true);
		ClientInteraction.Instance.ClientMessageRoot.gameObject.SetActive(false);
	}
	
	void NextButtonPressed()
	{
		// Stops the level the same way as QuitButtonPressed but loads the next level's scene.
		LevelBehavior.Instance.PlayLevelMain = false;
		GameEngine.FadeOutAndDestroyAllSounds(0.8f);
		ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false, false, string.Empty, string.Empty, null, false, false, true, true, false);
		GuiCamera.gameObject.SetActive(false);
		string NextScenePlusNumber = Levels.NextLevelName();
		// The current level is set before loading, so the new scene's Start reads the next level's
		// required time.
		Levels.SetCurrentLevel(NextScenePlusNumber);
		LevelLoadFade.FadeAndLoadLevel("Level" + NextScenePlusNumber, Color.black, 3);
	}
}
