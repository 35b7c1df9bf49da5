/*
 * Runs a level scene. Start waits for the TerrainSpecific, CameraBehaviour and SoundsForThisLevel
 * objects to exist and for Vehicles to report this scene as loaded. It then spawns the vehicle
 * parked and unpowered, hooks the follow camera to it, and starts music: DalraRix loops one main
 * track, other games play an intro and then the terrain's main track. The R key or the restart
 * button runs LevelRestart, which fades sounds and reloads the scene. The button handlers forward
 * to VehicleControl, and FollowTrajectory lets the camera fly with the car.
 */
using UnityEngine;
using System.Collections;

public class LevelBehavior : MonoBehaviour
{

    /// <summary>
    /// Start polls until LevelIntro is null before choosing main music, so destroying the intro
    /// source is what moves the music on.
    /// </summary>
    public AudioSource LevelIntro, LevelMain;
		/// <summary>
		/// Set by LevelRestart while an intro source still exists; the end of Start clears it and
		/// skips starting the main track.
		/// </summary>
		private bool LevelRestartedDuringIntro;
		/// <summary>
		/// True from an R-key restart until LevelStartedAfterDelay clears it three seconds later.
		/// </summary>
		private bool levelStarted;
		public GameObject CrackedGlass;
		private bool LookatCar;
		public GameObject ImpactParticlesSnow;
		public GameObject ImpactParticlesDesert;
	
		public GameObject ImpactParticlesGrass;
		public GameObject ImpactParticlesGrass2;
		public GameObject snowDalrarixDustPrefab;
		public GameObject desertDalrarixDustPrefab;
		public GameObject grassDalrarixDustPrefab;
		public GameObject grass2DalrarixDustPrefab;
		public GameObject grassLanroraDustPrefab;
		public GameObject tropicalLanroraDustPrefab;
		public GameObject desertLanroraDustPrefab;
		public GameObject snowLanroraDustPrefab;
		/// <summary>
		/// Instance reads the component from this object, so it must be assigned before Instance is
		/// first used.
		/// </summary>
		public static GameObject ThisGameObject;
		
	
		/// <summary>
		/// When false, Start ends after the intro without starting any main track.
		/// </summary>
		[HideInInspector]
	public bool PlayLevelMain = true;
	
	
	
		private static LevelBehavior instance;
		public static LevelBehavior Instance {
				get {
						if (instance == null)
						{
								instance = ThisGameObject.GetComponent<LevelBehavior>();
						}
						return instance;
				}
		}
		/// <summary>
		/// Damps the car with drag and angular drag of 10 so it slows while the two-second black
		/// fade reloads the same scene; it yields one frame at a time until a vehicle exists.
		/// </summary>
		IEnumerator LevelRestart ()
		{
				CameraBehaviour.Instance.GoButtonAlreadyPressed=false;
				CameraBehaviour.Instance.SplineCompleted=false;
				GameEngine.FadeOutAndDestroyAllSounds(1f);
				while (Vehicles.CurrentVehicleGO == null)
						yield return true;
				Vehicles.CurrentVehicleGO.rigidbody.drag=10;
				Vehicles.CurrentVehicleGO.rigidbody.angularDrag=10;
				CameraBehaviour.cameraLockToSpline = false;
				if (LevelIntro != null) {
						LevelRestartedDuringIntro = true;
				}
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
						if (!TerrainSpecific.Instance.demoForLanroraClient) {
								CrackedGlass.SetActive(false);

						}
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.Lanrora) {
						Hud.Instance.gameObject.SetActive(false);
						Hud.Instance.SwitchoffCarSounds ();
				}
				// Reloads the currently loaded scene by name rather than a fixed level.
				LevelLoadFade.FadeAndLoadLevel(Application.loadedLevelName,Color.black,2);
				StartCoroutine(LevelStartedAfterDelay ());
		}
		IEnumerator LevelStartedAfterDelay ()
		{
				yield return new WaitForSeconds (3);
				levelStarted = false;
		}
		void Update ()
		{
				// GetKey is true on every frame the key is held; LevelLoadFade.busy is what keeps
				// a held key from starting another LevelRestart each frame.
				if (Input.GetKey (KeyCode.R) && !LevelLoadFade.busy)
				{
						levelStarted = true;
						StartCoroutine(LevelRestart ());
				}
				if (LookatCar) {
						Camera.main.transform.LookAt (Vehicles.CurrentVehicleGO.transform);
				}
						
	
		}
	
		/// <summary>
		/// Each while loop waits one frame per pass; ThisGameObject is assigned only after the
		/// camera object exists, and the vehicle spawns only once Vehicles.levelThatWasLoaded
		/// matches this scene.
		/// </summary>
		IEnumerator Start ()
		{
				while (TerrainSpecific.ThisGameObject == null)
						yield return true;
				if ((!TerrainSpecific.Instance.demoForLanroraClient)&&(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix))
						CrackedGlass.SetActive (false);
				while (CameraBehaviour.ThisGameObject == null)
						yield return true;
				ThisGameObject = gameObject;
				// The spawn pose comes from a scene object named CarStartPos; if none exists, Find
				// returns null and reading transform throws.
				Vehicles.VehicleTransform = GameObject.Find ("CarStartPos").transform;
				while (Vehicles.levelThatWasLoaded != Application.loadedLevelName)
						yield return true;
				Vehicles.InstantiateVehicle ();
				Camera.main.GetComponent<SmoothFollowVehicle> ().target = Vehicles.CurrentVehicleGO.transform.Find ("CameraTarget");
				Camera.main.GetComponent<SmoothFollowVehicle> ().Car = Vehicles.CurrentVehicleGO.rigidbody;
				// For Lanrora in TrackingVehicle mode, the car may move only in the XY plane and
				// rotate only about Z.
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.Lanrora)
				if (CameraBehaviour.Instance.CameraMode == CameraBehaviour.enumCameraMode.TrackingVehicle) {
						Vehicles.CurrentVehicleGO.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				}
				// Kinematic with the engine disabled keeps the car still and unpowered after
				// spawning.
				Vehicles.CurrentVehicleGO.rigidbody.isKinematic = true;
				VehicleChassis.ChassisMode = VehicleChassis.enumChassisMode.Level;
				Vehicles.CurrentVehicleEngine.enabled = false;
				while (SoundsForThisLevel.ThisGameObject == null)
						yield return true;
				if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
				{
						// Removes any earlier sound of this name before starting it again with
						// looping on.
						GameEngine.DestroySound("LevelMainDalrarix");
						LevelMain = GameEngine.PlaySound("LevelMainDalrarix", true);
			
				}else{
						LevelIntro = GameEngine.PlaySound(false,true,1f,PlayerPrefs.GetFloat("MusicVolume"),false,true,true,true,TerrainSpecific.Instance.LevelIntro);
						LevelIntro.volume=PlayerPrefs.GetFloat("MusicVolume");
				}
						
				// DalraRix starts no intro here, so this passes at once unless the field was
				// already set.
				while (LevelIntro != null)
						yield return true;
				if (PlayLevelMain) {
						
						if (LevelRestartedDuringIntro) {
								LevelRestartedDuringIntro = false;
						} else {

								if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix) {
								} else {
										LevelMain = GameEngine.PlaySound(false,true,1,PlayerPrefs.GetFloat("MusicVolume"),true,true,true,true,TerrainSpecific.Instance.LevelMain);
								}
								// Go pressed during the intro lowers Lanrora main music to 60
								// percent, e.g. MusicVolume 0.5 gives 0.3.
								if (CameraBehaviour.Instance.GoButtonAlreadyPressed)
								{
										if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.Lanrora) {
												Instance.LevelMain.volume = 0.6f*PlayerPrefs.GetFloat("MusicVolume");
										}
								}
						}
						
				}
		}

		/// <summary>
		/// The camera gets a rigidbody carrying the car's current velocity plus an upward push of
		/// 500, while Update keeps it aimed at the car.
		/// </summary>
		public static void FollowTrajectory ()
		{
				Instance.LookatCar = true;
				Camera.main.gameObject.AddComponent<Rigidbody> ();
				Camera.main.rigidbody.velocity = Vehicles.CurrentVehicleGO.rigidbody.velocity;
				Camera.main.rigidbody.AddForce (Vector3.up * 500);
		}
	
		/// <summary>
		/// Stops aiming, removes the camera's rigidbody and hands control back to
		/// SmoothFollowVehicle.
		/// </summary>
		public static void DoneFollowTrajectory ()
		{
				Instance.LookatCar = false;
				Destroy (Camera.main.rigidbody);
				SmoothFollowVehicle.ShouldFollow = true;
		}
		void GoButtonReleased ()
		{
				VehicleControl.GoButtonReleased ();
		}
		/// <summary>
		/// Notifies CameraBehaviour before VehicleControl; the other handlers only forward to the
		/// matching VehicleControl method.
		/// </summary>
		void GoButtonPressed ()
		{
				CameraBehaviour.staticGoButtonPressed ();
				VehicleControl.GoButtonPressed ();
		}
		/// <summary>
		/// Unlike the R key, this path neither checks LevelLoadFade.busy nor sets levelStarted.
		/// </summary>
		public void RestartButtonPressed ()
		{
				StartCoroutine(LevelRestart ());
		}
		void StopButtonPressed ()
		{
				VehicleControl.StopButtonPressed ();
		}
		void StopButtonReleased ()
		{
				VehicleControl.StopButtonReleased ();
		}
		void LeanLeftPressed ()
		{
				VehicleControl.LeanLeftPressed ();
		}
		void LeanRightReleased ()
		{
				VehicleControl.LeanRightReleased ();
		}
		void LeanLeftReleased ()
		{
				VehicleControl.LeanLeftReleased ();
		}
		void LeanRightPressed ()
		{
				VehicleControl.LeanRightPressed ();
		}
		void LeanReleased ()
		{
				VehicleControl.LeanReleased ();
		}
}
