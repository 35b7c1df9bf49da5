using UnityEngine;

public class RotatingLoopWheel : MonoBehaviour 
{
	public float loopWheelRotation = 10f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		rigidbody.AddForce (Vector3.down*loopWheelRotation);
	}
}
