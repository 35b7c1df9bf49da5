/*
 * Runs the level's intro camera and then the in-level camera for the player's vehicle. Start
 * prepares the splines and, on the menu, measures framerate. The go button either fast-forwards
 * the intro spline through ForceSplineToComplete and starts the level after the remaining time, or
 * starts it at once if the spline has finished. StartLevel hands control to the vehicle and sets
 * the static lock flags. LateUpdate reads those flags each frame to pin the vehicle and camera to
 * splines or to report progress along x.
 */
using UnityEngine;
using System.Collections;

public class CameraBehaviour : MonoBehaviour
{   
	/// <summary>
	/// ThirdPerson and TrackingVehicle are aliases holding the same values as Full3d and
	/// SideScroller, so they compare equal to them.
	/// </summary>
	public enum enumCameraMode{SideScroller,Full3d,ThirdPerson = Full3d,TrackingVehicle = SideScroller}
	public enumCameraMode CameraMode;
	public static bool cameraLockToSpline = false;
	public static bool targetLockToSpline = false;
	public Transform CameraStartPosition;
	private float SmoothedSpeed = 0.0f;
	public bool GoButtonAlreadyPressed = false;
	public GameObject CancelRoadFollow;
	#region SplineController
    public bool TestCarPhysics;

    public SplineController PathController;

    [HideInInspector]
    SplineInterpolator PathInterpolator;

    public SplineController CameraController;
    SplineInterpolator CameraInterpolator;

    public bool SplineCompleted = false;
    #endregion
    public static GameObject Car;
    bool levelAlreadyStarted;
    int lastProgressReported = 0;
    float startXPos;
    float totalXDistance;
    bool CamReachedEndOfSpline = false;
    /// <summary>
    /// returns a reference to the game object this script is attached to
    /// </summary>
    public static GameObject ThisGameObject;   
    private static CameraBehaviour instance;
    /// <summary>
    /// Fetched lazily from ThisGameObject, which is set at the start of Start; reading Instance
    /// before then throws a null reference.
    /// </summary>
    public static CameraBehaviour Instance
    {
        get
        {
            if (instance == null)
            {
                instance = CameraBehaviour.ThisGameObject.GetComponent<CameraBehaviour>();
            }
            return instance;
        }
    }
    void Awake () 
    {
		// Holds the intro spline still until Start re-enables it one second after setup.
		Camera.main.gameObject.GetComponent<SplineController>().enabled = false;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        ThisGameObject = gameObject;

        // Yields each frame until ClientInteraction has registered its game object.
        while(ClientInteraction.ThisGameObject == null)
        {
            yield return true;
        }

        if(CameraMode == enumCameraMode.Full3d)
        {
            PathController.Setup();
            PathInterpolator = PathController.mSplineInterp;

            CameraController.Setup();
            CameraInterpolator = CameraController.mSplineInterp;
        }
        

        SmoothFollowVehicle.ShouldFollow = false;
        // This is a static event; OnDestroy removes the handler so the shared event does not keep
        // calling a destroyed camera.
        SplineInterpolator.SplineHasCompleted += SplineHasCompleted;

        if (TestCarPhysics)
        {
            SmoothFollowVehicle.ShouldFollow = true;
        }
        yield return new WaitForSeconds(1);

        Camera.main.gameObject.GetComponent<SplineController>().enabled = true;
        // Menu-only benchmark. After five more seconds the start button appears and the average
        // framerate is logged and sent as an analytics event. The device is flagged as not capable
        // when the threshold setting is present and the average falls below it; a non-numeric
        // setting makes int.Parse throw.
        if (Application.loadedLevelName == "Menu" && GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.BullDozerRacing && PlayerPrefs.GetInt("SkipToUpgrade") != 1)
        {
            yield return new WaitForSeconds(5);
            Menu.Instance.ActualStartButton.SetActive(true);

			Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>Benchmark At Menu:" + FPSCounter.averageFramesPerSec);
			GA.API.Design.NewEvent("Benchmark:Menu:Framerate:" +  SystemInfo.deviceModel, FPSCounter.averageFramesPerSec);
			
            string menuFramerate = GameEngine.GetSettingBlock("DeviceNotCapable Menu Scene Average Framerate");
            if (menuFramerate != string.Empty && FPSCounter.averageFramesPerSec < int.Parse(menuFramerate))
			{
                ClientInteraction.DisplayDeviceNotCapable();
			}
            
        }
        if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.BullDozerRacing)
        {
            //grab a reference to the gameobject
            while (Vehicles.CurrentVehicleGO == null)
            {
                yield return true;
            }

            if (Application.loadedLevelName.Contains("Level"))
            {
                // The start x and the distance to EndCollider are the basis for the x-based
                // progress fraction reported in LateUpdate.
                startXPos = Vehicles.CurrentVehicleGO.transform.position.x;

                totalXDistance = GameObject.Find("EndCollider").transform.position.x - startXPos;
            }
        }
    }
    void OnDestroy()
    {
        SplineInterpolator.SplineHasCompleted -= SplineHasCompleted;
    }
    void SplineHasCompleted(string Something)
    {
        SplineCompleted = true;
    }
	
	/// <summary>
	/// Replays the rest of the intro spline in a shortened run. With p = currentTime / Duration,
	/// the new duration is (1 - p) * 2 and playback jumps to the same fraction p. The level starts
	/// after the remaining (1 - p) * NewDuration seconds.
	/// </summary>
	void ForceSplineToComplete()
	{
		SplineController PathControllerRef = Camera.main.GetComponent<SplineController>();
		float CurrentProgress = PathControllerRef.mSplineInterp.mCurrentTime / PathControllerRef.Duration;
		// Example: Duration 10 and time 6 give p = 0.6 and NewDuration 0.8, so playback jumps to
		// 0.48 and the level starts after 0.32 seconds.
		float NewDuration = (1-CurrentProgress) * 2;
		
		PathControllerRef.Duration = NewDuration;
		PathControllerRef.Setup();
		PathControllerRef.StartSpline();
		PathControllerRef.mSplineInterp.JumpToTime(CurrentProgress * NewDuration);
		
		if (Application.loadedLevelName.Contains("Level"))
		{
			Instance.StartCoroutine(Instance.StartLevelAfterDelay((1-CurrentProgress) * NewDuration));
		}
		if(Application.loadedLevelName == "Menu" && Menu.Instance.MenuGoButtonAllreadyPressed)
		{
			Instance.StartCoroutine(Instance.StartLevelAfterDelay((1-CurrentProgress) * NewDuration));
		}
	}
	
	
    /// <summary>
    /// Static entry point for the go button. GoButtonAlreadyPressed makes every press after the
    /// first do nothing beyond hiding the hint.
    /// </summary>
    public static void staticGoButtonPressed()
    {
        if (Application.loadedLevelName.Contains("Level"))
        {
            if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.BullDozerRacing || TerrainSpecific.Instance.demoForLanroraClient)
            {
                Hud.HideHint();
            }
        }
        if (!Instance.GoButtonAlreadyPressed)
        {
            Instance.GoButtonAlreadyPressed = true;
            SplineController PathControllerRef = Camera.main.GetComponent<SplineController>();


            if (!Instance.SplineCompleted)
            {
				Instance.ForceSplineToComplete();
            }
            else 
            {
                // The intro spline has already finished, so its controller and interpolator are
                // switched off and the level starts without delay.
                PathControllerRef.enabled = false;

                PathControllerRef.mSplineInterp.enabled = false;

                Instance.StartLevel();
            }
        }
    }
    IEnumerator StartLevelAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartLevel();
    }
    public void StartLevel()
    {
        // This guard stops the level from starting twice, since both the delayed coroutine and the
        // direct path lead here.
        if (!levelAlreadyStarted)
        {            
            Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().BreakLight.SetActive(false);
            transform.position = CameraStartPosition.transform.position;
            transform.rotation = CameraStartPosition.transform.rotation;
            levelAlreadyStarted = true;

            Vehicles.CurrentVehicleEngine.enabled = true;
            Vehicles.CurrentVehicleChassis.enabled = true;
            Vehicles.CurrentVehicleGO.rigidbody.isKinematic = false;
            Vehicles.CurrentVehicleGO.GetComponent<EngineAudio>().enabled = true;
			// SideScroller (and TrackingVehicle) hands the camera to SmoothFollowVehicle. Full3d
			// (and ThirdPerson) sets the static flags that make LateUpdate lock the vehicle and
			// camera to their splines.
			switch(CameraMode)
			{
				case enumCameraMode.SideScroller:
					SmoothFollowVehicle.ShouldFollow = true;
					break;
				case enumCameraMode.Full3d:
				
					cameraLockToSpline = true;
					targetLockToSpline = true;
				
					break;
			}
            Vehicles.CurrentVehicleEngine.enabled = true;

            if (Application.loadedLevelName.Contains("Level"))
            {
                if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.BullDozerRacing)
				{
					Hud.Instance.LevelAllReadyStarted = true;
					TimeCounter.Instance.StartCounter();
				}
				if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
				{
					DALRARIXHud.Instance.LevelAllReadyStarted = true;
					TimeCounter.Instance.StartCounter();
				}
                if (LevelBehavior.Instance.LevelMain != null)
                {
                    // Music is set to 60 percent of the global music volume once the level begins.
                    LevelBehavior.Instance.LevelMain.volume = GameEngine.MusicVolume * 0.6f;
                }
                if (LevelBehavior.Instance.LevelIntro != null)
                {
                    LevelBehavior.Instance.LevelIntro.volume = GameEngine.MusicVolume * 0.6f;
                }
            }
        }
    }
    /// <summary>
    /// A new copy starts every LateUpdate. On the menu before go is pressed, it marks the end as
    /// reached once the camera's z exceeds 88. Then, 1.2 seconds later, it forces the spline to
    /// finish if the end was never reached and the camera is not moving.
    /// </summary>
    IEnumerator CheckForCamStuck()
    {
        if (Application.loadedLevelName == "Menu" && !Menu.Instance.MenuGoButtonAllreadyPressed)
        {
            if (Camera.main.gameObject.transform.position.z > 88)
            {
                CamReachedEndOfSpline = true;
            }

            yield return new WaitForSeconds(1.2f);
            if (!CamReachedEndOfSpline)
            {
                if (Camera.main.velocity.magnitude == 0)
                {
					ForceSplineToComplete();
                }
            }
        }
    }
    // Update is called once per frame
    void LateUpdate()
    {
        #region SplineController
        if (targetLockToSpline)
        {
			
			
			// Vehicle locking is skipped while the vehicle's position lies inside the bounds of
			// any collider under CancelRoadFollow, or while its absolute pitch exceeds 80 off a
			// corkscrew.
			bool Cancel = false;
			if(CancelRoadFollow != null)
			{
				Collider[] CancelRoadTriggers = CancelRoadFollow.GetComponentsInChildren<Collider>();
				foreach(Collider CancelTrigger in CancelRoadTriggers)
				{
					if(CancelTrigger.bounds.Contains(Vehicles.CurrentVehicleGO.transform.position))
					{
						Cancel = true;
						break;
					}
				}
			}

			if (!Vehicles.CurrentVehicleChassis.onCorckScrew && Mathf.Abs(VehicleRollPitchYaw.pitch)>80)
			{
				Cancel = true;
			}
			
			if(!Cancel)
			{
            	PathInterpolator.LockToSpline(Vehicles.CurrentVehicleGO.transform, null, 5000, SplineInterpolator.enumLockToSplineMethod.LockYRotation);
			}
        }


        if (cameraLockToSpline)
        {
            if (!TestCarPhysics)
            {
                // The returned spline time is both reported as progress and used to place the
                // camera below.
                float CamCurrentTime = CameraInterpolator.LockToSpline(Vehicles.CurrentVehicleGO.transform, gameObject.transform, 5000, SplineInterpolator.enumLockToSplineMethod.LockPosition);
                ReportProgress(CamCurrentTime);
                // SmoothedSpeed moves 10 percent of the way toward speed / 20 each frame, and the
                // camera sits 0.01 * SmoothedSpeed earlier on the spline. At a steady 20 units per
                // second this settles at 1, an offset of 0.01 in spline time.
                SmoothedSpeed = Mathf.Lerp(SmoothedSpeed, (Vehicles.CurrentVehicleGO.transform.rigidbody.velocity.magnitude / 20.0f), 0.1f);

                transform.position = CameraInterpolator.GetHermiteAtTime(CamCurrentTime - (0.01f * SmoothedSpeed));

                transform.LookAt(Vehicles.CurrentVehicleGO.transform);
            }
        }
        else
        {
            if(Vehicles.CurrentVehicleGO != null)
            {
                // Without camera locking, progress is the fraction of the x distance from the
                // start to EndCollider covered so far.
                ReportProgress((Vehicles.CurrentVehicleGO.transform.position.x - startXPos) / totalXDistance);
            }
        }
        #endregion

        //StuckFix
        StartCoroutine(CheckForCamStuck());
    }
    
    private void ReportProgress(float currentPosition)
    {
        if (Application.loadedLevelName.Contains("Level"))
        {
            // Progress is reported in truncated tenths, so 0.37 becomes 3. An event goes out only
            // when the tenth changes and is above 0.
            int IntProgressValue = (int)(currentPosition* 10f);
            if(lastProgressReported != IntProgressValue && IntProgressValue > 0)
            {
				lastProgressReported = IntProgressValue;
                GA.API.Design.NewEvent("LevelProgress:" + Application.loadedLevelName + ":" + IntProgressValue);
            }
        }
    }
}
