/*
 * Any trigger entry makes the conduit non-kinematic and pushes it along +X.
 */
using UnityEngine;

public class SlidingConduit : MonoBehaviour 
{
	public Rigidbody conduit;
		
	void OnTriggerEnter()
	{
		conduit.isKinematic = false;
		conduit.AddForce(new Vector3(1000,0,0));
		
	}
}
