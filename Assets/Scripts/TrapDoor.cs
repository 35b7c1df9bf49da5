/*
 * Marks itself triggered on its first collision and then waits two seconds.
 */
using UnityEngine;
using System.Collections;

public class TrapDoor : MonoBehaviour 
{
	
	bool alreadyTriggered;
	public float x;
	public float y;
	public float z;
	
	
	IEnumerator OnCollisionEnter()
	{
		if (alreadyTriggered == false)
		{
			alreadyTriggered = true;
		
			yield return new WaitForSeconds(2);
		}
	}
}
