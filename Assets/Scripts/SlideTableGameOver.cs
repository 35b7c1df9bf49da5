using UnityEngine;

public class SlideTableGameOver : MonoBehaviour {
	bool alreadyTriggered;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(!alreadyTriggered)
		{
			if(collider.gameObject.layer == LayerMask.NameToLayer("Car"))
			{
				StartCoroutine(VehicleChassis.Instance.GameOver(-150f));
				alreadyTriggered = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
