/*
 * Watches the car hull entering this trigger and, per loaded level, checks whether the current
 * vehicle falls below a torque, suspension or vehicle index threshold. In most checked levels an
 * under-powered car gets extra rigidbody drag, and in most checked levels repeated entries are
 * counted in static per-level counters. When a counter reaches its target, the level controls are
 * hidden and a dialog offers an upgrade or a new vehicle. The answer comes back through
 * TakeMeUpgradeMenu or TakeMeToMenu, and upgrade text left in
 * TurnTableTrigger.upgradeMessageToDisplay is shown later on the turntable.
 */
using UnityEngine;
using System.Collections;

public class UpgradeNeeded : MonoBehaviour
{
	/// <summary>
	/// The counters are static, so every instance shares them and they keep their values across
	/// scene loads until a level's target is reached and they reset to 0.
	/// </summary>
	static int Level5Count;
	static int Level6Count;
	static int Level7Count; 
	static int Level9Count;
	static int Level15Count;
	static int Level16Count;
	static int Level17Count;
	static int Level18Count;
	static int Level19Count;
	static int Level23Count;
	static int Level26Count;
	
	Transform hull;
	
	IEnumerator Start()
	{
		// Detached from its parent so the trigger no longer moves with it.
		transform.parent = null;

		// Waits frame by frame until a vehicle chassis exists, then caches the hull so
		// OnTriggerEnter can compare colliders with its MeshCollider.
		while (Vehicles.CurrentVehicleChassis == null)
		{
			yield return true;
		}
		
		hull = Vehicles.CurrentVehicleGO.gameObject.transform.Find("Body/Hull 0");
	}
	
	/// <summary>
	/// Dialog callback for the Buy prompts: accepting quits through the HUD, declining brings the
	/// HUD buttons back and reshows the level controls hidden when the prompt opened.
	/// </summary>
	void TakeMeToMenu(bool Accepted)
	{
		if (Accepted)
		{
			Hud.Instance.QuitButtonPressed();
		}
		else
		{
			Hud.Instance.BringInButtons(false);

			Hud.Instance.LevelControlRoot.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Dialog callback for the Upgrade prompts; declining restores the HUD the same way as
	/// TakeMeToMenu.
	/// </summary>
	void TakeMeUpgradeMenu(bool Accepted)
	{
		if (Accepted)
		{
			Hud.Instance.Upgrade();
		}
		else
		{
			Hud.Instance.BringInButtons(false);

			Hud.Instance.LevelControlRoot.gameObject.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only colliders on the Car layer pass here; each level block below also requires the
		// hull's own MeshCollider, so other car colliders do not count.
		if (collider.gameObject.layer != LayerMask.NameToLayer("Car"))
		{
			return;	
		}
		
        // Level5 tests suspension instead of torque: a front suspension distance under 0.45
        // counts, and no drag is added.
        if (Application.loadedLevelName == "Level5")
        {
          if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().frontSuspensionDistance < 0.45f))
          {
            Level5Count++;
            
            // On the fifth hull entry the level controls are hidden, the upgrade dialog opens and
            // the suspension hint is stored for the turntable; then the count restarts.
            if (Level5Count == 5)
            {
                Hud.Instance.LevelControlRoot.gameObject.SetActive(false);
                
                ClientInteraction.Instance.DisplayClientMessage("Upgrade your vehicle", "You need to upgrade your vehicle's suspension\r\nTo upgrade your vehicle press the 'Upgrade' button", false, true, "Cancel", "Upgrade", TakeMeUpgradeMenu, true);
				
				TurnTableTrigger.upgradeMessageToDisplay = "To upgrade your vehicle's suspension\r\nClick on the suspension upgrade item below";

				Hud.Instance.TakeOutButtons();

                Level5Count = 0;
            }
          }
        }
		
        if (Application.loadedLevelName == "Level6")
        {					
			// The torque curve is sampled at 5000; below 320 the car gets drag 0.3 and the entry
			// counts.
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 320))
			{				
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.3f;
				
				Level6Count++;
				
				// Level6 prompts on the third entry rather than the fifth.
				if (Level6Count == 3)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);
					
					ClientInteraction.Instance.DisplayClientMessage("Upgrade your vehicle", "You need to upgrade your vehicle's engine power\r\nTo upgrade your vehicle press the 'Upgrade' button", false, true, "Cancel", "Upgrade", TakeMeUpgradeMenu, true);
					
					TurnTableTrigger.upgradeMessageToDisplay = "To upgrade your vehicle's engine power\r\nClick on the engine upgrade item below";

					Hud.Instance.TakeOutButtons();

              		Level6Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level7")
        {
			// Level7 counts entries below 350 but adds no drag.
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 350))
			{
				Level7Count++;
                
                if (Level7Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);

					ClientInteraction.Instance.DisplayClientMessage("Upgrade your vehicle", "You need to upgrade your vehicle's engine power\r\nTo upgrade your vehicle press the 'Upgrade' button", false, true, "Cancel", "Upgrade", TakeMeUpgradeMenu, true);

					TurnTableTrigger.upgradeMessageToDisplay = "To upgrade your vehicle's engine power\r\nClick on the engine upgrade item below";
					
					Hud.Instance.TakeOutButtons();

					Level7Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level9")
        {
			// Level9 checks the vehicle index instead of torque: indexes 0 to 2 get drag 0.5 and
			// lead to the Buy prompt, whose answer goes to TakeMeToMenu.
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleIndex < 3))
			{
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.5f;
				
				Level9Count++;
				
                if (Level9Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);
					ClientInteraction.Instance.DisplayClientMessage("Buy new vehicle", "Your current vehicle performance in not sufficient to complete this level,\r\na medium performance vehicle is required.\r\nPress the 'Buy' button to buy a new vehicle.", false, true, "Cancel", "Buy", TakeMeToMenu, true);

					Hud.Instance.TakeOutButtons();
					
					Level9Count = 0;
				}
			}
        }
		
		 // Levels 15, 17 and 19 open the engine upgrade dialog without writing
		 // upgradeMessageToDisplay.
		 if (Application.loadedLevelName == "Level15")
        {	
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 445))
			{
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.5f;

				Level15Count++;
				
				if (Level15Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);

					ClientInteraction.Instance.DisplayClientMessage("Upgrade your vehicle", "You need to upgrade your vehicle's engine power\r\nTo upgrade your vehicle press the 'Upgrade' button", false, true, "Cancel", "Upgrade", TakeMeUpgradeMenu, true);

					Hud.Instance.TakeOutButtons();

              		Level15Count = 0;
				}
			}
        }
		
		// Levels 16, 25, 27 and 29 only add drag to an under-powered car; they keep no counter and
		// show no dialog.
		if (Application.loadedLevelName == "Level16")
        {					
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 445))
			{								
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.5f;
			}
        }
		
		if (Application.loadedLevelName == "Level17")
        {
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 475))
			{
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.5f;
				
				Level17Count++;
                
                if (Level17Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);

					ClientInteraction.Instance.DisplayClientMessage("Upgrade your vehicle", "You need to upgrade your vehicle's engine power\r\nTo upgrade your vehicle press the 'Upgrade' button", false, true, "Cancel", "Upgrade", TakeMeUpgradeMenu, true);

					Hud.Instance.TakeOutButtons();

					Level17Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level18")
        {
			// Indexes below 6 count here; Level23 and Level26 use 7 and 8, so the required index
			// rises with the level.
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleIndex < 6))
			{			
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.5f;
				
				Level18Count++;
				
                if (Level18Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);
					ClientInteraction.Instance.DisplayClientMessage("Buy new vehicle", "Your current vehicle performance in not sufficient to complete this level,\r\na high performance vehicle is required\r\nTo buy a new high performance vehicle press the 'Buy' button", false, true, "Cancel", "Buy", TakeMeToMenu, true);

					Hud.Instance.TakeOutButtons();
					
					Level18Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level19")
        {		
			// The torque threshold here is 685 with drag 0.6: a curve value of 600 at 5000 adds
			// drag and counts, while 700 does nothing.
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 685))
			{
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.6f;
				
				Level19Count++;
				
				if (Level19Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);

					ClientInteraction.Instance.DisplayClientMessage("Upgrade your vehicle", "You need to upgrade your vehicle's engine power\r\nTo upgrade your vehicle press the 'Upgrade' button", false, true, "Cancel", "Upgrade", TakeMeUpgradeMenu, true);

					Hud.Instance.TakeOutButtons();

              		Level19Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level23")
        {					
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleIndex < 7))
			{
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.6f;
				
				Level23Count++;
				
                if (Level23Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);
					ClientInteraction.Instance.DisplayClientMessage("Buy new vehicle", "Your current vehicle performance in not sufficient to complete this level,\r\na high performance vehicle is required\r\nTo buy a new high performance vehicle press the 'Buy' button", false, true, "Cancel", "Buy", TakeMeToMenu, true);

					Hud.Instance.TakeOutButtons();
					
					Level23Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level25")
        {
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 720))
			{				
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.6f;
			}
        }
		
        if (Application.loadedLevelName == "Level26")
        {			
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleIndex < 8))
			{
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.6f;
				
				Level26Count++;
				
                if (Level26Count == 5)
				{
					Hud.Instance.LevelControlRoot.gameObject.SetActive(false);
					ClientInteraction.Instance.DisplayClientMessage("Buy new vehicle", "Your current vehicle performance in not sufficient to complete this level,\r\na high performance vehicle is required\r\nTo buy a new high performance vehicle press the 'Buy' button", false, true, "Cancel", "Buy", TakeMeToMenu, true);

					Hud.Instance.TakeOutButtons();
					
					Level26Count = 0;
				}
			}
        }
		
        if (Application.loadedLevelName == "Level27")
        {					
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 760))
			{				
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.6f;
			}
        }
		
        if (Application.loadedLevelName == "Level29")
        {					
			if (collider == hull.gameObject.GetComponent<MeshCollider>() && (Vehicles.CurrentVehicleGO.GetComponent<VehicleEngine>().torqueCurve.Evaluate(5000) < 795))
			{				
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag = 0.6f;
			}
        }
	}
}
