/*
 * Entering above speed 10 frees the camera from its spline and multiplies brake power by 0.7,
 * compounding on each entry.
 */
using UnityEngine;

public class IceSlipperyTrigger : MonoBehaviour {

    void OnTriggerEnter()
    {
        if (Vehicles.CurrentVehicleGO.rigidbody.velocity.magnitude > 10f)
        {
            CameraBehaviour.targetLockToSpline = false;

            VehicleChassis.Instance.maxBrakePower *= .7f;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
