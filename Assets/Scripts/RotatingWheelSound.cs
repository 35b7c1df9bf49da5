/*
 * Spawns dust and plays a light wheel-hit sound when this trigger touches anything whose name
 * contains neither "Joint" nor "Wheel".
 */
using UnityEngine;

public class RotatingWheelSound : MonoBehaviour {
	public GameObject DustPrefab;
	
	void OnTriggerEnter(Collider other)
	{
		if (!other.gameObject.name.Contains("Joint") && !other.gameObject.name.Contains("Wheel"))
		{
			Instantiate(DustPrefab, transform.position, transform.rotation);
			GameEngine.PlaySoundPitch("WheelCollideSoundLight");
		}
	}
	
}
