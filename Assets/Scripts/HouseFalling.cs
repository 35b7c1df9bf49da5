/*
 * On each trigger entry, pushes every house piece along z by zForce. The pieces are non-kinematic
 * while this component is enabled.
 */
using UnityEngine;

public class HouseFalling : MonoBehaviour {
	
	public GameObject[] housePieces;
	public float zForce = 10;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter () {
		foreach (GameObject part in this.housePieces) {
			part.gameObject.rigidbody.isKinematic = !this.enabled;
			part.gameObject.rigidbody.AddForce(0, 0, zForce);
		}
	}
}
