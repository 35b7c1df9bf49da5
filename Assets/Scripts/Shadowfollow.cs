using UnityEngine;
using System.Collections;

public class Shadowfollow : MonoBehaviour {
	/* This script is put on the shadow projector object, to make it follow the car. */
    
    public GameObject Target;
    
    private bool ShouldFollow = false;
    
    // Use this for initialization
    IEnumerator Start () {
		while (LevelBehavior.ThisGameObject == null)
		{
		   yield return true;
		}
		
		yield return true;
		

        Target = Vehicles.CurrentVehicleGO.gameObject;
        ShouldFollow = true;
    }
    
    // Update is called once per frame
    void Update () 
	{
		if (ShouldFollow) 
		{
			this.transform.position = Target.transform.position;	
		}	
	}
}
