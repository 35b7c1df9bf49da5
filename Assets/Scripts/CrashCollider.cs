/*
 * Plays a crash sound, pitched by the current vehicle's change in speed, when it touches a
 * non-trigger collider that is not tagged NoCrash and has no "Coin" in its name.
 */
using UnityEngine;
using System.Collections;

public class CrashCollider : MonoBehaviour {
	
	//Play crash sound when a bad dude appear

	IEnumerator OnTriggerEnter(Collider other) {
		if (other.tag != "NoCrash" && other.name.Contains ("Coin") == false && other.isTrigger == false) {
			yield return new WaitForEndOfFrame();
			// For example, a speed drop of 0.32 over a fixed step of 0.02 gives 0.3 + (-16)/16 =
			// -0.7.
			float pitch = 0.3f + (Vehicles.CurrentVehicleGO.rigidbody.velocity.magnitude-Vehicles.CurrentVehicleChassis.PreviousSpeed)/Time.fixedDeltaTime/16;
			GameEngine.PlaySound("crashcollision", false, true, pitch, pitch, false, false, false, true);
		}
	}
}
