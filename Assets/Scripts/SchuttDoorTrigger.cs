/*
 * On the first trigger entry, frees the door body and pushes it along +X for timeToOpenDoor
 * seconds. It then freezes the door again, releases both vents to physics and enables their
 * CarSquash components.
 */
using UnityEngine;
using System.Collections;

public class SchuttDoorTrigger : MonoBehaviour 
{
	public Rigidbody vent1;
	public Rigidbody vent2;
	public Rigidbody schuttDoorOpen;
	public float timeToOpenDoor = 2f;

	/// <summary>
	/// Set before the first yield, so entries that arrive while the coroutine waits do nothing.
	/// </summary>
	private bool AlreadyTriggered = false;

	IEnumerator OnTriggerEnter()
	{
		if(!AlreadyTriggered)
		{
			AlreadyTriggered = true;

			schuttDoorOpen.rigidbody.isKinematic = false;
			schuttDoorOpen.rigidbody.AddForce(new Vector3(200,0,0));

			yield return new WaitForSeconds(timeToOpenDoor);

			schuttDoorOpen.rigidbody.isKinematic = true;
			
			vent1.rigidbody.isKinematic = false;
			vent1.rigidbody.AddForce(new Vector3(0,0,0));
			
			vent2.rigidbody.isKinematic = false;
			vent2.rigidbody.AddForce(new Vector3(0,0,0));

			vent1.gameObject.GetComponent<CarSquash>().enabled = true;
			vent2.gameObject.GetComponent<CarSquash>().enabled = true;
		}
	}
}
