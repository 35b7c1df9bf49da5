/*
 * The first time a collider on the Car layer enters, shows the Explotion object, plays its sound
 * and starts game over with -150.
 */
using UnityEngine;
using System.Collections;

public class ExplotionTrigger : MonoBehaviour {
	public GameObject Explotion;
	
	private bool allreadytriggered;
	
	/// <summary>
	/// Does nothing but wait until the current vehicle chassis exists.
	/// </summary>
	IEnumerator Start () {
		while(Vehicles.CurrentVehicleChassis == null) yield return true;
	}

	//detect when Player crashes
	void OnTriggerEnter (Collider collider) {
		if (collider.gameObject.layer == LayerMask.NameToLayer("Car")&& !allreadytriggered) {
			allreadytriggered = true;
			Explotion.SetActive(true);
			GameEngine.PlaySound("ExplotionSound", false, true, 1, 1, false, true, false, true);
			StartCoroutine(VehicleChassis.Instance.GameOver(-150));

		}
	}
}
