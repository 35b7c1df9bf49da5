using UnityEngine;

public class RocksDestroy : MonoBehaviour
{
	public GameObject[] ObjectsToDestroy;
	
	void OnTriggerEnter()
	{
		foreach (GameObject Item in ObjectsToDestroy)
		{
			Item.SetActive(false);
		}
	}
	

	// Update is called once per frame
	void Update ()
	{
	}
}
