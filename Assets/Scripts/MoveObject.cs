using UnityEngine;

//This is purely to make it a litle easier for me to set the position of gameobjects
//it is an utterly useless class for the game
public class MoveObject : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{

		transform.position = new Vector3(0,1,2);


	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKey("u"))
		{
			transform.position = new Vector3(0,transform.position.y + 1 * Time.deltaTime,2);
		}
	}
}
