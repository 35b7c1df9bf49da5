/*
 * Shows the current engine's gear index in this object's UILabel. Start polls once per frame until
 * the label and the engine both exist, then sets Active so that Update starts writing the text.
 */
using UnityEngine;
using System.Collections;

public class DisplayGearIndex : MonoBehaviour {
	
	UILabel GearLabel;
	bool Active;
	
	IEnumerator Start () {
		while (GearLabel == null) {
			GearLabel = this.GetComponent(typeof(UILabel)) as UILabel;
			yield return true;
		}
		while (Vehicles.CurrentVehicleEngine == null) {
			yield return true;
		}
		
		Active = true;
		yield break;
	}
	
	// Update is called once per frame
	void Update () {
		if (Active) {
			GearLabel.text = string.Empty + Vehicles.CurrentVehicleEngine.gearIndex;
		}
	}
}
