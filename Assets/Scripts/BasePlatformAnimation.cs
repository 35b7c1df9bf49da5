/*
 * Moves a platform back and forth between its starting position and a target, carrying the
 * player's vehicle, once something first enters this object's trigger. OnTriggerEnter starts
 * MovetoTarget. The two coroutines then name each other by exact string as iTween completion
 * callbacks, each waiting two seconds before a tween lasting duration seconds.
 */
using UnityEngine;
using System.Collections;


public class BasePlatformAnimation : MonoBehaviour {

    public float duration;
    public Transform targetPosition;
	private Vector3 initialPosition;
    public GameObject Sliderplatform;
    bool alreadyTriggered;
	
	void OnTriggerEnter() 
    {
        if (!alreadyTriggered)
        {
            // Set first, so later trigger entries never restart the cycle.
            alreadyTriggered = true;

            // Captured once; every return trip goes back to where the platform stood at the first
            // entry.
            initialPosition = Sliderplatform.gameObject.transform.position;

            Vehicles.CurrentVehicleGO.transform.parent = Sliderplatform.gameObject.transform;
            StartCoroutine(MovetoTarget());
        }
    }

    IEnumerator MovetoTarget()
    {
        Debug.Log("MovetoTarget");
        yield return new WaitForSeconds(2);

        iTween.MoveTo(Sliderplatform.gameObject, iTween.Hash("time", duration, "position", targetPosition.position, "easetype", "easeOutSine", "onComplete", "MoveToStart", "onCompleteTarget", gameObject));
    }

    IEnumerator MoveToStart()
    {
        Debug.Log("MovetoToStart");
        yield return new WaitForSeconds(2);

        iTween.MoveTo(Sliderplatform.gameObject, iTween.Hash("time", duration, "position", initialPosition, "easetype", "easeOutSine", "onComplete", "MovetoTarget", "onCompleteTarget", gameObject));
    }

}
