using UnityEngine;

public class GameOver : MonoBehaviour {
		
	// Use this for initialization
		void Start () {
			
		}

		void OnTriggerEnter() {

		StartCoroutine(VehicleChassis.Instance.GameOver(-150));
		
		}
}
