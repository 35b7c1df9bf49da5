/*
 * On the first entry, freezes the current vehicle: it disables its chassis, engine audio and
 * engine scripts and makes its rigidbody kinematic. It then frees the camera from its spline,
 * moves and turns the main camera to CameraHintStopPos over 5 seconds and calls
 * Menu.LevelSelectValueChanged.
 */
using UnityEngine;

public class FinalStopTrigger : MonoBehaviour {

	public Transform CameraHintStopPos;
    
	private bool alreadyTriggered;
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnTriggerEnter()
	{
		if(!alreadyTriggered){
			alreadyTriggered = true;
			Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = false;
			Vehicles.CurrentVehicleGO.GetComponent<EngineAudio>().enabled = false;
			Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().enabled = false;
			// With its driving scripts off, the kinematic body is no longer moved by physics.
			Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().isKinematic = true;
			CameraBehaviour.cameraLockToSpline = false; 
			CameraBehaviour.cameraLockToSpline = false; 
			CameraBehaviour.targetLockToSpline = false; 
    	
			// The spline components are turned off before tweening so that only iTween drives the
			// camera.
			Camera.main.GetComponent<SplineController>().enabled = false;
			Camera.main.GetComponent<SplineInterpolator>().enabled = false;
    	
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", CameraHintStopPos.transform,"time",5f));
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", CameraHintStopPos.transform, "time",5f));
			
			Menu.LevelSelectValueChanged();
		}
	}
}
