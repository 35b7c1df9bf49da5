using UnityEngine;

public class AdjustCube : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		transform.eulerAngles = new Vector3(0,50,0);
		transform.localScale = new Vector3(1,2,1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKey("u"))
		{
			transform.position = new Vector3(96,transform.position.y + 3 * Time.deltaTime,101);
		}
	}
}
