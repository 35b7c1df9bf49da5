/*
 * The first time a layer 8 collider enters, activates the Explotion object, applies the configured
 * force and torque to the current vehicle and plays the explosion sound. It then removes this
 * object's BoxCollider 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SpecialExplosionTrigger : MonoBehaviour 
{
	public GameObject Explotion; 
	public float ForceX;
	public float ForceY;
	public float ForceZ;
	public float TorqueX;
	public float TorqueY;
	public float TorqueZ;
	
	bool AlreadyTriggered = false;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	IEnumerator destroyGameobject()
	{
		yield return new WaitForSeconds(1.5f);
		Destroy(this.gameObject.GetComponent<BoxCollider>());
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 8 && AlreadyTriggered == false)
		{
			Explotion.SetActive(true);
			Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().AddForce(ForceX,ForceY,ForceZ); 
			Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().AddTorque(TorqueX,TorqueY,TorqueZ); 
			GameEngine.PlaySound("ExplotionSound");
			
			StartCoroutine(destroyGameobject());
			
			// Later entries are ignored once this is set.
			AlreadyTriggered = true;
		}
	}
}
