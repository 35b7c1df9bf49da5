/*
 * Starts the chassis game-over routine with -150 on every trigger entry, with no guard against
 * repeats.
 */
using UnityEngine;

public class DestroyCarTrigger : MonoBehaviour {
	
	 void OnTriggerEnter() {

		StartCoroutine(VehicleChassis.Instance.GameOver(-150));
	}
}
