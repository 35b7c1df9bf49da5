/*
 * Keeps an upgrade button in step with its status label every frame. While the label reads
 * Current, the button's message is disabled and the engine or gear material, as the flags select,
 * is copied onto its target renderer. Otherwise the button is re-enabled.
 */
using UnityEngine;
using System.Collections;

public class CheckCurrentUpgradeItem : MonoBehaviour
{
	public GameObject EngineTexure;
	public GameObject GearTexture;
	public GameObject EngineTextureTarget;
	public GameObject GearTextureTarget;
    public bool InstallGearRatio;
    public bool InstallEngineTorque;
	public UILabel UgradeStatus;

	// Use this for initialization
	IEnumerator Start ()
    {
        // Only waits for the vehicle chassis to exist; nothing follows the wait.
        while (Vehicles.CurrentVehicleChassis == null)
        {
            yield return true;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (UgradeStatus.text == "Current")
		{
			gameObject.GetComponent<UIButtonMessage>().enabled = false;
             if (InstallEngineTorque)
             {
                EngineTextureTarget.gameObject.GetComponent<MeshRenderer>().material = EngineTexure.gameObject.GetComponent<MeshRenderer>().material;
             }
             if (InstallGearRatio)
             {
                GearTextureTarget.gameObject.GetComponent<MeshRenderer>().material = GearTexture.gameObject.GetComponent<MeshRenderer>().material;
             }
		}
		else
		{
			gameObject.GetComponent<UIButtonMessage>().enabled = true;
		}
	}
}
