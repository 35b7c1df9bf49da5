/*
 * Hides the rocks at start; trigger entry shows them and plays the rolling sound.
 */
using UnityEngine;

public class RocksRoll : MonoBehaviour
{
	public GameObject[] Rocks;
	AudioSource RockSound;
	
	
	void OnTriggerEnter()
	{
		RockSound = GameEngine.PlaySound("RocksRollSound");
		foreach (GameObject Item in Rocks)
		{
			Item.SetActive(true);
		}
	}
	
	void Start ()
	{
	
		foreach (GameObject Item in Rocks)
		{
			Item.SetActive(false);
		}
	}
}
