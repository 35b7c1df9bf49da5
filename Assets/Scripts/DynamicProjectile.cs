/*
 * Adds forces to this rigidbody each frame to chase the current vehicle. It always pushes up. It
 * pushes along z in proportion to the gap when the vehicle is more than 4 units ahead. After
 * touching the vehicle once, it also pushes with a fixed x force when the vehicle is more than 5
 * units away sideways.
 */
using UnityEngine;

public class DynamicProjectile : MonoBehaviour {

	bool triggerOccured = false;

	public float zForceMultiplier = 1.5f;
	public float xForceMultiplier = 1.5f;
	public float upwardsForceMultiplier = 1.5f;

	void Update () {
		rigidbody.AddForce(Vector3.up * upwardsForceMultiplier);
			float xPos = Vehicles.CurrentVehicleGO.transform.position.x - transform.position.x;
			// Before the first contact with the vehicle, or within 5 units, the x force is zero.
			if(triggerOccured && Mathf.Abs(xPos) > 5){
				if(xPos >= 0){
					xPos = 1 * xForceMultiplier;
				}else{
					xPos = -1 * xForceMultiplier;
			}
		}else
		{
			xPos = 0;
		}

		float zPos = Vehicles.CurrentVehicleGO.transform.position.z - transform.position.z;
		if(zPos > 4){
			// A z gap of 10 with the default multiplier of 1.5 gives a force of 15.
			zPos *= zForceMultiplier; 
		}else{
			zPos = 0;
		}
		rigidbody.AddForce((new Vector3(xPos,0,zPos)));
	}

	void OnCollisionEnter(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			if(contact.otherCollider.gameObject == Vehicles.CurrentVehicleGO){
				// Set by any contact point on the vehicle and never cleared.
				triggerOccured = true;
			}
		}
	
		
	}
}
