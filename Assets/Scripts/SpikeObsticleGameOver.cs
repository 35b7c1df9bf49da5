/*
 * On the first collision, disables the vehicle's control and engine scripts and freezes its X and
 * Z position. Two seconds later it tweens this object up to colliderPosition over three seconds,
 * and one second into that tween starts the game-over routine.
 */
using UnityEngine;
using System.Collections;

public class SpikeObsticleGameOver : MonoBehaviour 
{
	public float colliderPosition = 1.5f;
	bool alreadyTriggered;
	
	IEnumerator OnCollisionEnter()
	{
		if(alreadyTriggered)
			yield break;
		alreadyTriggered = true;
		
		Vehicles.CurrentVehicleGO.gameObject.GetComponent<VehicleControl>().enabled = false;
		Vehicles.CurrentVehicleGO.gameObject.GetComponent<VehicleEngine>().enabled = false;
		
		Vehicles.CurrentVehicleGO.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		
		yield return new WaitForSeconds(2);
		
		Vehicles.CurrentVehicleGO.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		iTween.MoveTo(gameObject,iTween.Hash("y",colliderPosition, "time",3f));
		
		yield return new WaitForSeconds(1);
		
		StartCoroutine(VehicleChassis.Instance.GameOver(-150f));
	}
}
