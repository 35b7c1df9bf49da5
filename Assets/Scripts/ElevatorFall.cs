/*
 * On its first collision, waits fallTime seconds and then makes this rigidbody non-kinematic so
 * that it falls. Later collisions are ignored.
 */
using UnityEngine;
using System.Collections;

public class ElevatorFall : MonoBehaviour {
	
	public float fallTime;
	
	private bool alreadyTriggered;
	
	IEnumerator OnCollisionEnter(){
		if(!alreadyTriggered){
			alreadyTriggered = true;
			yield return new WaitForSeconds(fallTime);
			rigidbody.isKinematic = false;
		}
	}
	
}
