/*
 * Ends the game with an explosion when this object, moving faster than 1.5 units per second,
 * touches a collider two levels below the current vehicle's root. A static flag shared by every
 * instance stops collision handling once a crash has fired, and Start clears it.
 */
using UnityEngine;

public class CarSquash : MonoBehaviour {

	// Use this for initialization
    public static bool AllReadyCollided = false;
	void Start () 
    {
        AllReadyCollided = false;
        // Start clears the shared flag for the new load, then disables this component.
        gameObject.GetComponent<CarSquash>().enabled = false;
    }
    public GameObject explosion;
    

    void OnCollisionEnter(Collision collision) 
    {
        if (!AllReadyCollided)
        {
            foreach (ContactPoint contact in collision.contacts) 
            {
                // Matches contacts whose collider sits two levels below the vehicle root, checking
                // each parent for null before stepping up.
                if (contact.otherCollider.transform.parent !=null && contact.otherCollider.transform.parent.parent != null)
                {
                    if (Vehicles.CurrentVehicleGO != null && contact.otherCollider.transform.parent.parent.gameObject == Vehicles.CurrentVehicleGO)
                    {
                        // The speed tested is this object's own rigidbody speed, not the
                        // vehicle's; slower contacts with the vehicle only log.
                        if (gameObject.GetComponent<Rigidbody>().velocity.magnitude > 1.5f)
                        {
                            AllReadyCollided = true;
                            StartCoroutine(VehicleChassis.Instance.GameOver(-150f));
                            GameObject spawnedExplosion = Instantiate (explosion, Vehicles.CurrentVehicleGO.transform.position, Vehicles.CurrentVehicleGO.transform.rotation) as GameObject;
                            spawnedExplosion.SetActive(true);
                            GameEngine.PlaySound("ExplotionSound",false, true,1.0f, 1.0f, false, true, false, true);
                        }

                        Debug.Log("Crashed: ");
                        Debug.Log("Velocity: " + gameObject.GetComponent<Rigidbody>().velocity.magnitude);
                    }
                }
            }
        }
	}
}
