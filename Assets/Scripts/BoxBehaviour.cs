/*
 * Plays an impact sound with loudness taken from the box's speed. Sound starts only after a
 * two-second settling delay and plays at most once every half second across all boxes.
 */
using UnityEngine;
using System.Collections;

public class BoxBehaviour : MonoBehaviour {

	AudioSource BoxSound;
    /// <summary>
    /// Static, so the half-second throttle is shared by every box.
    /// </summary>
    private static float lastTimeSoundWasPlayed = 0;
    bool allowSound = false;
	
	// Use this for initialization
	IEnumerator Start ()
    {
        yield return new WaitForSeconds(2);
        allowSound = true;
	}
	
	void OnCollisionEnter(Collision collision) 
    {
        if (allowSound)
        {
            foreach (ContactPoint contact in collision.contacts) 
            {
                if(Time.timeSinceLevelLoad - lastTimeSoundWasPlayed > 0.5f)
                {
                    // Example: a box moving at 8 units per second plays at volume 0.8.
                    float Volume = rigidbody.velocity.magnitude * 0.1f ;
					Vehicles.CurrentVehicleChassis.cancelCrash = true;
                    BoxSound = GameEngine.PlaySound ("BoxSound", true, false, 1,  Volume, false, true, false, true);
                    lastTimeSoundWasPlayed = Time.timeSinceLevelLoad;
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
