/*
 * Trigger entry sets the door's local x angle to 5.3 degrees and keeps its other angles.
 */
using UnityEngine;

public class RingBehavior : MonoBehaviour
{
	public GameObject Door;
	
	void OnTriggerEnter ()
	{
		Vector3 NewRotation = Door.transform.localEulerAngles;
		NewRotation.x = 5.3f;
		Door.transform.localEulerAngles = NewRotation; 
	}
}
