/*
 * Trigger that swaps in its own follow-camera height and minimum distance while a layer-8 collider
 * is inside. It saves the previous camera values on entry and restores them on exit.
 */
using UnityEngine;

public class cameraHeightCollider : MonoBehaviour {
	public float minimuCameraDistance=5;
	public float newCameraHeight = 5;
	private float previousCameraHeight;
	private float previousCameraDistance;
	private bool alreadyTriggeredEntered;
	private bool alreadyTriggeredExit;
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == 8 ) {
			if(Vehicles.CurrentVehicleGO!=null && !alreadyTriggeredEntered)
			{
				alreadyTriggeredEntered=true;
				alreadyTriggeredExit=false;
				previousCameraHeight=SmoothFollowVehicle.Instance.height;
				SmoothFollowVehicle.Instance.height=newCameraHeight;
				previousCameraDistance=SmoothFollowVehicle.Instance.minimumDistance;
				SmoothFollowVehicle.Instance.minimumDistance=minimuCameraDistance;
			}
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.layer == 8)
		{
			// The two flags make entry and exit alternate. Repeated enter or exit events therefore
			// neither overwrite the saved values nor restore them twice.
			if(!alreadyTriggeredExit)
			{
				SmoothFollowVehicle.Instance.height=previousCameraHeight;
				SmoothFollowVehicle.Instance.minimumDistance=previousCameraDistance;
				alreadyTriggeredEntered=false;
			}
			alreadyTriggeredExit=true;
		}
	}
}
