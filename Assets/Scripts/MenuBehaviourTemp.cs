/*
 * Lets a menu scene drive the vehicle. Start caches the vehicle's engine, disables its
 * VehicleControl, turns on the follow camera and puts the chassis into menu driving. The go button
 * sets the accelerator to 0.6 and notifies the camera, its release hides the button, and
 * SpeedReduction sets the accelerator to -0.7 through the static Instance.
 */
using UnityEngine;

public class MenuBehaviourTemp : MonoBehaviour {
	public GameObject GoButton;
	public GameObject Toyota;
	VehicleEngine engine;
	public GameObject SettingsMenu;
	public Transform GuiHintPos;
	public GameObject MainMenu;
	public GameObject MainMenuRight;
	public GameObject MainMenuLeft;
	public Transform SettingMenuStandPos;
	public Transform MainMenuStandPos;
	static GameObject ThisGameObject;
	static MenuBehaviourTemp instance;
	/// <summary>
	/// Resolves lazily from ThisGameObject, so it only works once Start has stored it.
	/// </summary>
	public static MenuBehaviourTemp Instance {
		get {
			if(instance == null) {
				instance = ThisGameObject.GetComponent<MenuBehaviourTemp>();
			}
			return instance;
		}
	}
	public static void SpeedReduction()
	{
		Instance.engine.accelerator = -0.7f;
	}
	void MenuGoButtonPress ()
	{
		Debug.Log("GoButtonPressed");
		
		Instance.engine.accelerator = 0.6f;
		
		CameraBehaviour.staticGoButtonPressed();
	}
	
	void MenuGoButtonRelease ()
	{
		GoButton.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start () {
		ThisGameObject = gameObject;
		
		engine = Toyota.gameObject.GetComponent<VehicleEngine>();
		Toyota.gameObject.GetComponent<VehicleControl>().enabled = false;
		
		SmoothFollowVehicle.ShouldFollow = true;
		VehicleChassis.ChassisMode = VehicleChassis.enumChassisMode.MenuDrive;
	}
	
	
	void Update () {
	
	}
}
