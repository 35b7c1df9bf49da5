/*
 * On its first trigger entry only, asks SlideTrigger to restore the centre of gravity.
 */
using UnityEngine;

public class RestoreCenterOfGravity : MonoBehaviour
{
	bool alreadyTriggered = false;
	
	void Start ()
	{
	}
	
	void OnTriggerEnter()
	{
		if(!alreadyTriggered){
			alreadyTriggered = true;
			SlideTrigger.Instance.RestoreCenterOfGravity();
		}
	}
}
