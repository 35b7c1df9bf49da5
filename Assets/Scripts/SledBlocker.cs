/*
 * Turns on the sledBlocker object's collider on any collision with this object.
 */
using UnityEngine;

public class SledBlocker : MonoBehaviour 
{
	public GameObject sledBlocker;

	void OnCollisionEnter()
	{
	 sledBlocker.collider.enabled = true;
	}
		 
}
