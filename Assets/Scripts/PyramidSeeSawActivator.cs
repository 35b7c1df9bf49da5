/*
 * Trigger entry sets the see-saw's isKinematic to the inverse of this component's enabled flag.
 */
using UnityEngine;

public class PyramidSeeSawActivator : MonoBehaviour
{
	public GameObject pyramidSeeSaw;
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnTriggerEnter ()
    {
        pyramidSeeSaw.gameObject.rigidbody.isKinematic = !enabled;
    }
}
