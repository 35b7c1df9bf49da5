/*
 * On the first trigger entry, records the current vehicle's centre of mass and parents the vehicle
 * to SlideTable. It then tweens the table to Xposition over ten seconds so the car rides along.
 * RestoreCenterOfGravity later unparents the vehicle and puts the saved centre of mass back.
 */
using UnityEngine;

public class SlideTrigger : MonoBehaviour 
{
	public GameObject SlideTable;
	GameObject Car;
	bool alreadyTriggered;
	public float Xposition ;
	Vector3 centerOfGravity;
	
	
	private static GameObject ThisGameObject;
	private static SlideTrigger instance;
	
	/// <summary>
	/// Works only after Start has set ThisGameObject.
	/// </summary>
	public static SlideTrigger Instance
	{
		get
		{
			if (instance == null)
				instance = ThisGameObject.GetComponent<SlideTrigger>();
			return instance;
		}
	}
	
	void Start() 
	{
		ThisGameObject = this.gameObject;
		
	}
	
	public void RestoreCenterOfGravity()
	{
		Vehicles.CurrentVehicleGO.transform.parent = null;
		Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().centerOfMass = centerOfGravity;
	}
	
	void OnTriggerEnter()
	{
		Debug.Log("OnTriggerEnter");
		
		if (!alreadyTriggered)
		{
			centerOfGravity = Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().centerOfMass;
			
			alreadyTriggered = true;
			Car = Vehicles.CurrentVehicleGO.gameObject;
			
			iTween.MoveTo(SlideTable,iTween.Hash("x",Xposition, "time",10f));
			
			Car.transform.parent = SlideTable.transform;
		}
	}
}
