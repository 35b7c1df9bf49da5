/*
 * Starts game over with -150 and stops trajectory following whenever anything enters this trigger.
 */
using UnityEngine;

public class CrashLand : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
		void OnTriggerEnter () {
		StartCoroutine(VehicleChassis.Instance.GameOver(-150));
			LevelBehavior.DoneFollowTrajectory();
	}
}
