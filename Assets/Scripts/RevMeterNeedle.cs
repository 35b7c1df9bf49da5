/*
 * Once a vehicle engine exists, turns the needle about z in proportion to the engine's RPM every
 * frame.
 */
using UnityEngine;
using System.Collections;

public class RevMeterNeedle : MonoBehaviour
{
	bool Active = false;
	float needlefullRotation = -38;
	float needlefullRevolution = 6000;
	
	
	// Use this for initialization
	IEnumerator Start ()
	{
		while (Vehicles.CurrentVehicleEngine == null)
		{
			yield return true;
		}
		Active = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
			if (Active)
		{
			Vector3 TestAngles = new Vector3();
			TestAngles = transform.localEulerAngles;
			// 6000 rpm gives -38 degrees and 3000 rpm gives -19; the x and y angles are kept.
			TestAngles.z = Vehicles.CurrentVehicleEngine.motorRPM/needlefullRevolution * needlefullRotation;
			transform.localEulerAngles = TestAngles;
		}
	}
}
