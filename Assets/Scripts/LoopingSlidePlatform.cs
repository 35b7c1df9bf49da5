/*
 * Exposes a platform object and an X value to the inspector and receives Unity's trigger-enter
 * message.
 */
using UnityEngine;

public class LoopingSlidePlatform : MonoBehaviour {
	public GameObject slidingPlatform;
	public float positionX;

	void OnTriggerEnter (){
		
		}
}
