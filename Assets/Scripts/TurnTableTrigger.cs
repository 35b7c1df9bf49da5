/*
 * Moves the current vehicle off the track onto a turntable and swaps the driving view for the
 * vehicle menu. OnTriggerEnter runs as a coroutine, mostly one step per frame: it levels and
 * places the car, brakes and constrains it, parents it to the table spot, frees the camera from
 * its splines and tweens it to a hint view, then disables the car's driving components and shows
 * the menu buttons. ForceTrigger starts the same sequence through the static Instance.
 * CallOnTriggerExit later shows any pending upgrade text and turns the trigger collider off.
 */
using UnityEngine;
using System.Collections;

public class TurnTableTrigger : MonoBehaviour
{
	public GameObject TurnTable;
	public GameObject CarTurnTablePos;
	public Transform CameraHintPos;
	public GameObject MenuButtons;
	public GameObject BuyButton;
	/// <summary>
	/// Set once the turntable sequence has run; while it is true OnTriggerEnter does nothing.
	/// </summary>
	[HideInInspector]
	public bool AllreadyTriggered = false;
	public Transform VehicleLaunchPos;
	/// <summary>
	/// Text shown by OnTriggerExit when the SkipToUpgrade preference is 1; UpgradeNeeded writes it
	/// before sending the player to the upgrade menu.
	/// </summary>
	public static string upgradeMessageToDisplay;

	/// <summary>
	/// Set by ParentToPos and read later in OnTriggerEnter to choose between freezing the car's X
	/// and Z position and tweening it to local z 0.
	/// </summary>
	private bool forcedtrigger = false;

	private static GameObject ThisGameObject;
	private static TurnTableTrigger instance;
	/// <summary>
	/// Fetches the component lazily from the object recorded in Start, so it relies on Start having
	/// already run on an instance.
	/// </summary>
	public static TurnTableTrigger Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ThisGameObject.GetComponent<TurnTableTrigger>();
			}
			return instance;
		}
	}
	
	void Start()
	{
		ThisGameObject = gameObject;
	}
	
	void ParentToPos()
	{
		forcedtrigger = true;
		// Parenting makes the car follow every move and turn of the table spot transform.
		Vehicles.CurrentVehicleGO.transform.parent = CarTurnTablePos.transform;
	}
	
	void CameraHintTransfer()
	{
		//Move the Camera
		Camera.main.GetComponent<SplineController>().enabled = false;
		Camera.main.GetComponent<SplineInterpolator>().enabled = false;
		// With both spline components off, the camera is tweened over 3 seconds to CameraHintPos's
		// position and rotation.
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", CameraHintPos.transform, "time", 3.0f));
		iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", CameraHintPos.transform, "time", 3.0f));
	}

	public void ForceTrigger()
	{		
		// Runs the coroutine on the static Instance, so the sequence belongs to that component
		// rather than necessarily to this one.
		Instance.StartCoroutine(Instance.OnTriggerEnter());
	}
	
	public IEnumerator OnTriggerEnter()
	{
		if (!AllreadyTriggered)
		{
			//Prevent the car from lifting off the ground.
			Vehicles.CurrentVehicleGO.transform.eulerAngles = new Vector3(0, Vehicles.CurrentVehicleGO.transform.eulerAngles.y, 0);
			// Centres the car on the table spot in X and Z and lifts it 0.1 above its current
			// height; the line above keeps only its yaw.
			Vehicles.CurrentVehicleGO.transform.position = new Vector3(CarTurnTablePos.transform.position.x,Vehicles.CurrentVehicleGO.transform.position.y + 0.1f, CarTurnTablePos.transform.position.z);
			
			// Each yield return true waits one frame, so the steps below run on consecutive
			// frames.
			yield return true;
			
			yield return true;
			// Constraints are cleared before braking, then set to freeze Z on a later frame.
			Vehicles.CurrentVehicleGO.rigidbody.constraints = RigidbodyConstraints.None;
			AllreadyTriggered = true;
			
			//Stop the car in its tracks ready for driving off on the turntable.
			Vehicles.CurrentVehicleChassis.brake = 1;
			
			yield return true;
			
			Vehicles.CurrentVehicleGO.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			
			yield return true;
			
			ParentToPos();

			yield return true;
			//Disable the camera follow.
			CameraBehaviour.targetLockToSpline = false;
			
			yield return true;
			
			CameraBehaviour.cameraLockToSpline = false;
			
			yield return true;
			
			CameraHintTransfer();
			
			yield return true;
			
			if (forcedtrigger)
			{
				// Freezes world X and Z so the parented car stays over the table spot.
				Vehicles.CurrentVehicleGO.rigidbody.constraints =  RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			}
			
			ClientInteraction.Instance.DisplayClientMessage("Loading...", string.Empty, false);
			
			yield return true;
			
			MenuButtons.gameObject.SetActive(true);
			
			//Load the menu.
			yield return new WaitForSeconds(2);
			
			// The Loading message stays up for the 2 second wait above, then is removed.
			ClientInteraction.Instance.CancelClientMessage();
			
			yield return true;
			
			if (!forcedtrigger)
			{
				iTween.MoveTo(Vehicles.CurrentVehicleGO, iTween.Hash("z", 0.0f, "islocal", true, "time", 2f)); 
			}
			// The car is already a child of CarTurnTablePos when the table behaviour is enabled.
			TurnTable.gameObject.GetComponent<TurnTableBehaviour>().enabled = true;
			
			yield return true;
			
			Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().enabled = false;
			
			yield return true;
			
			Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = false;
			
			yield return true;
			
			// With engine and chassis disabled and the rigidbody kinematic, physics no longer
			// moves the car; only its parent transform does.
			Vehicles.CurrentVehicleGO.rigidbody.isKinematic = true;

			yield return true;

			Vehicles.Instance.SwitchOffAllSoundsCurrentVehicle();
			
			// Stores VehicleLaunchPos as the transform Vehicles uses from here on.
			Vehicles.VehicleTransform = VehicleLaunchPos;
			
			Menu.Instance.UpgradeButton.gameObject.SetActive(true);
			
			yield return true;
			
			Menu.Instance.NextVehicleButton.gameObject.SetActive(true);
			
			yield return true;
			
			Menu.Instance.PreviousVehicleButton.gameObject.SetActive(true);
			
			// Cleared only at the end, after all three menu buttons are active.
			Menu.inCriticalPhase = false;
		}
	}
				
	public void CallOnTriggerExit()
	{
		StartCoroutine(OnTriggerExit());
	}
	
	IEnumerator OnTriggerExit()
	{		
		// GetInt returns 0 for a key never saved, so the message appears only after something has
		// stored 1.
		if (PlayerPrefs.GetInt("SkipToUpgrade") == 1)
		{
			ClientInteraction.Instance.DisplayClientMessage("Upgrade Menu", upgradeMessageToDisplay, true, false, "Close", string.Empty, null, true);
			yield return new WaitForSeconds(4);
			// Reset after the 4 second display so the message shows once per stored flag.
			PlayerPrefs.SetInt("SkipToUpgrade", 0);
		}

		yield return new WaitForSeconds(2);
		// Turning the collider off 2 seconds later stops the trigger from firing again.
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}
}
