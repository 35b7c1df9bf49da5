using UnityEngine;

public class CrashTrigger : MonoBehaviour {
		



		// Use this for initialization
		void Start () {
			
		}

		void OnTriggerEnter () {
    		CameraBehaviour.targetLockToSpline = false; 
		}
	
	// Update is called once per frame
		void Update () {
		
	}
}
