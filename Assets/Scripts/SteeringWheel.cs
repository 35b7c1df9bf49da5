using UnityEngine;

public class SteeringWheel : MonoBehaviour {
	
	public GameObject CameraMain;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.localEulerAngles = new Vector3(0,0,-CameraMain.gameObject.transform.localEulerAngles.y);
	}
}
