/*
 * Every half second, rewrites the UILabel on this object from the current vehicle. For the
 * DalraRix game it shows speed only. Otherwise it shows gear, speed with its unit, and engine revs
 * rounded to whole numbers, on three lines.
 */
using UnityEngine;
using System.Collections;

public class Speedo : MonoBehaviour
{
	private static UILabel TextDisplay;
	
	private static GameObject ThisGameObject;
    private static Speedo instance;
    
    
    public static Speedo Instance
    {
        get
        {
            if (instance == null)
                instance = ThisGameObject.GetComponent<Speedo>();
            return instance;
        }
    }
    
    
	// Use this for initialization
	void Start ()
	{
        ThisGameObject = this.gameObject;
		TextDisplay = this.gameObject.GetComponent<UILabel>();
		
		StartCoroutine(UpdateSpeedo());
	}
	
	/// <summary>
	/// Static, so it writes through the static TextDisplay that Start fills in before starting it;
	/// the loop has no exit and runs until its host stops it.
	/// </summary>
	private static IEnumerator UpdateSpeedo()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			
			if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
				{
					TextDisplay.text = Units.Speed(Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().velocity.magnitude);
				}
			else
				{
			
				TextDisplay.text = "Gear:" + Units.DisplayGear(Vehicles.CurrentVehicleEngine.gearIndex) +
								   "\r\nSpeed: " + Units.Speed(Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().velocity.magnitude) + " " + Units.SpeedUnit +
							   	   "\r\nRevs: " + Vehicles.CurrentVehicleEngine.motorRPM.ToString("F0");
				}
		}
	}	
}
