using UnityEngine;

public class LookAt : MonoBehaviour {
	public Transform LookAtTarget;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(LookAtTarget);
	}
}
