/*
 * On the first trigger entry, sets the current vehicle's accelerator to 0.6 and its brake to 0.2.
 */
using UnityEngine;

public class SpeedReduction : MonoBehaviour 
{
	bool AllReadyTriggered = false;

	void OnTriggerEnter()
	{
		if (AllReadyTriggered == false)
		{
			Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().accelerator = 0.6f;
			Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().brake = 0.2f;
			
			AllReadyTriggered = true;
		}
	}
}
