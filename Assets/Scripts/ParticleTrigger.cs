/*
 * Every trigger entry shows dust and roof debris, hides the intact roof and plays a crash sound.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour 
{
	public GameObject Dust;
	public GameObject RoofParts;
	public GameObject Roof;
	
	void Start () 
	{

	}

	void OnTriggerEnter () 
	{
		Dust.gameObject.SetActive(true);
		RoofParts.gameObject.SetActive(true);
		Roof.gameObject.SetActive(false);
		GameEngine.PlaySound("MetalCrash");
	}

}
