/*
 * Keeps the obstacle static and kinematic until a layer 8 contact hits it. It then hands the
 * obstacle to physics and sets cancelCrash on the current chassis, and after 0.4 s switches Update
 * on. From then on Update destroys the obstacle once it is well off screen, and pushes it along +X
 * while it is within 3 units of the car and lies between two of its wheels.
 */
using UnityEngine;
using System.Collections;

public class SlowDownObsticle : MonoBehaviour 
{
    public static GameObject ThisGameObject;
    private static SlowDownObsticle instance;
    /// <summary>
    /// Stays true until the first layer 8 contact has finished its 0.4 s wait; while it is true,
    /// Update does nothing. Later contacts in the same loop fail the check once it turns false.
    /// </summary>
    private bool zeroVelocity = true;
    
    
    public static SlowDownObsticle Instance
    {
        get
        {
            if (instance == null)
                instance = ThisGameObject.GetComponent<SlowDownObsticle>();
            return instance;
        }
    }
    
    
	void Start () 
	{
        ThisGameObject = this.gameObject;
        
		this.gameObject.isStatic = true;
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
	}
	
	IEnumerator  OnCollisionEnter(Collision collision) 
	{
        foreach(ContactPoint contact in collision.contacts)
        {
			if (contact.otherCollider.gameObject.layer == 8 && zeroVelocity)
            {
				this.gameObject.isStatic = false;
                this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
				Vehicles.CurrentVehicleChassis.cancelCrash = true;
				
				yield return new WaitForSeconds(0.4f);
		
			    Vehicles.CurrentVehicleChassis.cancelCrash = true;	
			    zeroVelocity = false;
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!zeroVelocity)
        {
            Vector3 screenPos = Camera.main.WorldToViewportPoint(gameObject.transform.position);
			
            // Viewport x runs from 0 to 1 across the screen, so the obstacle is removed half a
            // screen past the right edge or 0.3 of a screen past the left.
            if (screenPos.x > 1.5f | screenPos.x < -0.3f)
            {
                    Destroy(gameObject);
            }
			
			
			if (Vehicles.CurrentVehicleChassis.wheelColliders != null)
			{
	            if (Vector3.Distance(transform.position, Vehicles.CurrentVehicleGO.transform.position) < 3)
	            {
	                // Pushes only when the obstacle's x is below wheel collider 0's x and above
	                // wheel collider 2's x, that is, between those two wheels.
	                if (transform.position.x < Vehicles.CurrentVehicleChassis.wheelColliders[0].transform.position.x)
	                {
	                    if (transform.position.x > Vehicles.CurrentVehicleChassis.wheelColliders[2].transform.position.x)
	                    {
	                        gameObject.rigidbody.AddForce(Vector3.right*1000);
	                    }
	                }
	            }
			}
			
        }	
	}
}
