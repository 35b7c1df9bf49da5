/*
 * On a collision, starts a GameOver(-150) coroutine on the shared Instance for each contact with a
 * layer 8 collider.
 */
using UnityEngine;

public class RockBehaviour : MonoBehaviour
{
	/// <summary>
	/// Each rock's Start overwrites this; Instance caches the component from whichever object is
	/// stored when it is first read.
	/// </summary>
	static GameObject ThisGameObject;
	
	static RockBehaviour instance;
	
	public static RockBehaviour Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ThisGameObject.GetComponent<RockBehaviour>();
			}
			return instance;
		}
	}
	
	void OnCollisionEnter (Collision collision)
    {    
        foreach (ContactPoint contact in collision.contacts) 
        {
			if (contact.otherCollider.gameObject.layer == 8)
			{
				Instance.StartCoroutine(Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().GameOver(-150));
			}
        }
    }
 
	void Start ()
	{
		ThisGameObject = this.gameObject;
	}

		void Update ()
	{
	}
}
