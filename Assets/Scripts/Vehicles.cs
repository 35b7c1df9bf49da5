/*
 * Builds the vehicle roster from the comma-separated Vehicles settings block, picks the active
 * vehicle for each level, and spawns and tunes it. Start fills VehicleList and, on the first run
 * only, copies each vehicle's default tuning into PlayerPrefs under keys of the form "Vehicle" +
 * name + property. It then runs OnLevelWasLoaded, which sets CurrentVehicleIndex and
 * CurrentVehicle. InstantiateVehicle waits for CurrentVehicle, spawns the prefab under
 * VehicleTransform and applies the stored values to its chassis and engine. Engine and gearbox are
 * set by briefly spawning a spare prefab to read its curve or ratios. In the menu, locked vehicles
 * also get chains. All selection state is static, and Instance depends on Start having set
 * ThisGameObject.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;

public class Vehicles : MonoBehaviour
{
	
	///--------------------------------
	/// VISIBLE BUT AUTO DEFINED VARIABLES
	///--------------------------------
	[HideInInspector]
	public static string levelThatWasLoaded = string.Empty;
	///---------------------------------
	/// GENERAL VEHICLES STUFF
	///---------------------------------
	public GameObject[] VehiclesList;
	/// <summary>
	/// Upgrade prefab arrays indexed by CurrentVehicleIndex. InstallEngine and InstallTransmission
	/// choose an array by number and read the current vehicle's entry, so each array needs one
	/// entry per vehicle, in VehiclesList order.
	/// </summary>
	public GameObject[] VehicleEngine1;
	public GameObject[] VehicleEngine2;
	public GameObject[] VehicleEngine3;
	public GameObject[] VehicleTransmission1;
	public GameObject[] VehicleTransmission2;
	public GameObject[] VehicleTransmission3;
	/// <summary>
	/// Chain prefabs spawned around a locked vehicle in the menu. LockChainAfterDelay later finds
	/// their ropes by the names Chain1s_Rope and Chain2s_Rope.
	/// </summary>
	public GameObject Chain1;
	public GameObject Chain2;
	/// <summary>
	/// These prefabs replace the per-vehicle engine and gearbox whenever the loaded level is Menu.
	/// </summary>
	public GameObject MenuEngine;
	public GameObject MenuGearBox;
	/// <summary>
	/// Filled in Start with one entry per line of the Vehicles block, in block order, so each
	/// entry's vehicleIndex equals its list position.
	/// </summary>
	public List<Vehicle> VehicleList = new List<Vehicle>();
	/// <summary>
	/// Static selection state shared by the static methods. CurrentVehicleGO is the spawned
	/// instance, and the chassis and engine fields are its components; all three are replaced on
	/// each spawn.
	/// </summary>
	public static Vehicle CurrentVehicle;
	public static GameObject CurrentVehicleGO;
	public static VehicleChassis CurrentVehicleChassis;
	public static VehicleEngine CurrentVehicleEngine;
	public GameObject SnowParticles;
	public GameObject DustParticles;
	/// <summary>
	/// This class never assigns VehicleTransform, so it must be set before InstantiateVehicle runs.
	/// It is used as the spawn position, rotation, scale and parent.
	/// </summary>
	public static Transform VehicleTransform;
	public static int CurrentVehicleIndex;
	[HideInInspector]
	private Vector3 SavedCentreOfMass;
	
	///---------------------------------
	/// STATIC STUFF
	///---------------------------------
	public static GameObject ThisGameObject;
	/// <summary>
	/// Looks up the component on ThisGameObject the first time it is needed. Start assigns
	/// ThisGameObject, so a call before Start throws a NullReferenceException.
	/// </summary>
	public static Vehicles Instance
	{
		get
		{
			if(instance == null)
				instance = ThisGameObject.GetComponent<Vehicles>();
			return instance;
		}
	}
	private static Vehicles instance;
   	
	
	///---------------------------------
	/// DO WHEN LEVEL LOADED
	///---------------------------------
	IEnumerator OnLevelWasLoaded()
	{
		// Return if this is the loading map
		if(Application.loadedLevelName == "Loading")
			yield break;
		
		// Waits one frame at a time until GameEngine has recorded this level and the settings
		// string exists, because every branch below reads settings.
		while(GameEngine.levelThatWasLoaded != Application.loadedLevelName)
			yield return true;

		while(PlayerPrefs.GetString("GameSettings") == string.Empty)
			yield return true;
		
		// The order of precedence is forced vehicles (outside the menu), then the per-level test
		// list, then the last vehicle saved by GetNextVehicle or GetPreviousVehicle.
		if(GameEngine.GetSettingBlock("Force Active Vehicles") == "yes" && Application.loadedLevelName != "Menu")
		{
			// Initial Vehicle is read as a list index, and int.Parse throws if the value is not an
			// integer.
			CurrentVehicleIndex = int.Parse(GameEngine.GetSettingBlock("Initial Vehicle"));
		}
		else if(GameEngine.GetSettingBlock("Force Test Vehicles") == "yes")
		{
			string TestVehiclesBlock = GameEngine.GetSettingBlock("Test Vehicles");
			// Each line is "level,vehicleName", and the first line whose level matches is used.
			string[] TestVehiclesArray = Regex.Split(TestVehiclesBlock, "\n");
			bool FoundLevel = false;
			foreach(string VehicleLevelCombination in TestVehiclesArray)
			{
				
				string[] TestVehicleSettings = Regex.Split(VehicleLevelCombination, ",");
				if(Application.loadedLevelName == TestVehicleSettings[0])
				{
					FoundLevel = true;
					// GetIndexFromName returns VehicleList.Count when the name is not found.
					CurrentVehicleIndex = GetIndexFromName(TestVehicleSettings[1]);
					break;
				}
			}
			if(!FoundLevel)
			{
				Debug.LogError(Application.loadedLevelName + " is not in the Force Test Vehicles list in the game settings!");
				// Leaves CurrentVehicle and levelThatWasLoaded as they were, so a spawn waiting on
				// an unset CurrentVehicle keeps waiting.
				yield break;
			}
		}
		else
		{
			CurrentVehicleIndex = PlayerPrefs.GetInt("LastActiveVehicle");
		}
		
		CurrentVehicle = VehicleList[CurrentVehicleIndex];
		// Recorded only after a vehicle is chosen; the early exits leave it holding the previous
		// level's name.
		levelThatWasLoaded = Application.loadedLevelName;
		
	}
	
	///--------------------------------
	/// SWITCH ON ALL SOUNDS FOR THE CURRENTVEHICLEGO
	///--------------------------------
	public void SwitchOnAllSoundsCurrentVehicle ()
    {
		// Only the AudioSources on the vehicle's root object are toggled; sources on child objects
		// stay as they are.
		AudioSource[] Sounds = CurrentVehicleGO.GetComponents<AudioSource>();
		foreach(AudioSource sound in Sounds)
		{
			sound.enabled = true;
		}
    }
	
	///--------------------------------
	/// SWITCH OFF ALL SOUNDS FOR THE CURRENTVEHICLEGO
	///--------------------------------
	public void SwitchOffAllSoundsCurrentVehicle ()
    {
		AudioSource[] Sounds = CurrentVehicleGO.GetComponents<AudioSource>();
		foreach(AudioSource sound in Sounds)
		{
			sound.enabled = false;
		}
    }  

   
	///--------------------------------
	/// SET CENTRE MASS
	///--------------------------------
	IEnumerator SetCentreMass()
	{
		// Skips a frame, then waits for a spawned vehicle before writing SavedCentreOfMass again.
		// When started from the spawn, this runs after that frame's crashcolliders Destroy has
		// taken effect.
		yield return true;
		while(CurrentVehicleGO == null)
		{
			yield return true;
		}
		CurrentVehicleGO.rigidbody.centerOfMass = SavedCentreOfMass;
	}
	
	///--------------------------------
	/// UNABLE PHYSICS
	///--------------------------------
	IEnumerator UnablePhysics()
	{
		// After three seconds the current vehicle's Rigidbody becomes kinematic, so physics no
		// longer moves it.
		yield return new WaitForSeconds(3);
		CurrentVehicleGO.gameObject.GetComponent<Rigidbody>().isKinematic = true;
	}
	
	///--------------------------------
	/// DO WHEN GAME STARTS
	///--------------------------------
	IEnumerator Start()
	{
		///--------------------------------
		/// STUFF ONLY TO BE DONE ON THE VEHICLES
		///--------------------------------
		// Get the object the script is attached to
		ThisGameObject = gameObject;
		
		// Polls each frame until GameEngine.ThisGameObject is assigned, and only then reads the
		// settings.
		while(GameEngine.ThisGameObject == null)
			yield return true;
		
		ThisGameObject = gameObject;
		
		string VehiclesBlock = GameEngine.GetSettingBlock("Vehicles");
		// Each line is one vehicle record. The fields used are: 0 name, 1 starts active, 2 forced
		// active, 3 drive type, 4 diff type, 5 mass, 6–9 front and rear spring and damper, 10–11
		// front and rear wheel radius, 12 gears, 13 final drive, 16 suspension distance, 17 price,
		// 18 lean, 19 centre-of-mass adjustment, 20 performance grade. A record therefore needs at
		// least 21 fields.
		string[] VehiclesArray = Regex.Split(VehiclesBlock, "\n");
		
		int vehicleIndex = 0;
		
		foreach(string TestVehicle in VehiclesArray)
		{
			Vehicle NewVehicle = Vehicle.CreateVehicle();
			string[] VehicleSettings = Regex.Split(TestVehicle, ",");
			NewVehicle.VehicleName = VehicleSettings[0];
			
			NewVehicle.vehicleIndex = vehicleIndex;
			vehicleIndex++;
			
			// int.Parse uses the current culture, while the floats are parsed with
			// InvariantCulture, so decimals must use a dot.
			NewVehicle.Price = int.Parse(VehicleSettings[17]);
			
			NewVehicle.LeanValue = float.Parse(VehicleSettings[18], CultureInfo.InvariantCulture.NumberFormat);
			
			NewVehicle.PerformanceGrade = VehicleSettings[20];
			
			VehicleList.Add(NewVehicle);
			
			// This runs only on the first run, while VehiclesSetUp is not yet 1. It copies the
			// file defaults into PlayerPrefs; later runs keep the stored values, including
			// upgrades saved by ChangeEngine and ChangeTransmission.
			if(PlayerPrefs.GetInt("VehiclesSetUp") != 1)
			{
				PlayerPrefs.SetInt("LastActiveVehicle", 0);
				if(VehicleSettings[1] == "1")
				{
					NewVehicle.Active = true;
					PlayerPrefs.SetInt("Vehicle" + NewVehicle.VehicleName + "Active", 1);
				}
				else
				{
					PlayerPrefs.SetInt("Vehicle" + NewVehicle.VehicleName + "Active", 0);
				}
				PlayerPrefs.SetString("Vehicle" + NewVehicle.VehicleName + "Drive Type", VehicleSettings[3]);
				PlayerPrefs.SetString("Vehicle" + NewVehicle.VehicleName + "Diff Type", VehicleSettings[4]);
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Mass", float.Parse(VehicleSettings[5], CultureInfo.InvariantCulture.NumberFormat));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Front Spring", float.Parse(VehicleSettings[6], CultureInfo.InvariantCulture.NumberFormat));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Front Damper", float.Parse(VehicleSettings[7], CultureInfo.InvariantCulture.NumberFormat));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Rear Spring", float.Parse(VehicleSettings[8], CultureInfo.InvariantCulture.NumberFormat));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Rear Damper", float.Parse(VehicleSettings[9], CultureInfo.InvariantCulture.NumberFormat));
				float FrontWheelRadius = float.Parse(VehicleSettings[10], CultureInfo.InvariantCulture.NumberFormat);
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Front Wheel Radius", FrontWheelRadius);
				float RearWheelRadius = float.Parse(VehicleSettings[11], CultureInfo.InvariantCulture.NumberFormat);
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Rear Wheel Radius", RearWheelRadius);
				// For example, a front radius of 0.4 and a rear radius of 0.5 give 0.45, which the
				// spawn later reads back as originalWheelSize.
				float AverageWheelRadius = (FrontWheelRadius + RearWheelRadius)/2;
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "AverageWheelRadius", AverageWheelRadius);
				PlayerPrefs.SetInt("Vehicle" + NewVehicle.VehicleName + "Gears", int.Parse(VehicleSettings[12]));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Final Drive Ratio", float.Parse(VehicleSettings[13], CultureInfo.InvariantCulture.NumberFormat));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "Suspension Distance", float.Parse(VehicleSettings[16], CultureInfo.InvariantCulture.NumberFormat));
				// Every vehicle starts with engine 1 and gearbox 1.
				PlayerPrefs.SetInt("Vehicle" + NewVehicle.VehicleName + "Engine", 1);
				PlayerPrefs.SetInt("Vehicle" + NewVehicle.VehicleName + "Gearbox", 1);
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "CentreOfMassAdjustment", float.Parse(VehicleSettings[19], CultureInfo.InvariantCulture.NumberFormat));
				PlayerPrefs.SetFloat("Vehicle" + NewVehicle.VehicleName + "CentreOfMassAdjustmentForSuspension", 0f);
			}
			
			// The saved flag decides Active on every run; ActivateVehicle is what sets it to 1
			// later.
			if(PlayerPrefs.GetInt("Vehicle" + NewVehicle.VehicleName + "Active") == 1)
			{
				NewVehicle.Active = true;
			}
			else
			{
				NewVehicle.Active = false;
			}
			
			// Field 2 overrides the saved state for this session only, because it is never written
			// to PlayerPrefs.
			if(GameEngine.GetSettingBlock("Force Active Vehicles") == "yes")
			{
				if(VehicleSettings[2] == "1")
				{
					NewVehicle.Active = true;
				}
				else
				{
					NewVehicle.Active = false;
				}
			}
		}
		
		if(PlayerPrefs.GetInt("VehiclesSetUp") != 1)
		{
			PlayerPrefs.SetInt("VehiclesSetUp", 1);
		}
		
		// Started here so that the first level also gets a selection, once VehicleList is filled.
		StartCoroutine(OnLevelWasLoaded());
	}
	
	///--------------------------------
	/// RERETURN AN INDEX NUMBER FOR A VEHICLE
	///--------------------------------
	public static int GetIndexFromName(string nameToLookFor)
	{
		// A linear search on the exact name: duplicate names give the first match, and no match
		// returns VehicleList.Count.
		int Count = 0;
		foreach(Vehicle TestVehicle in Instance.VehicleList)
		{
			if(TestVehicle.VehicleName == nameToLookFor)
				return Count;
			Count++;
		}
		return Count;
	}
	
	
	///--------------------------------
	/// INSTANTIATE VEHICLES 
	///--------------------------------
	public static void InstantiateVehicle()
	{
		// The coroutine runs on the singleton, so it stops if that object is disabled or
		// destroyed.
		Instance.StartCoroutine(Instance.InstantiateVehicleIEnumerator());
	}
	public IEnumerator InstantiateVehicleIEnumerator()
	{
		int count = 0;
		// Waits for OnLevelWasLoaded to set CurrentVehicle. It logs one error on the fifth waited
		// frame but keeps waiting.
		while(CurrentVehicle == null)
		{
			count++;
			if(count == 5)
			{
				Debug.LogError("CurrentVehicle is not set up.");
			}
			yield return true;
		}
		
		// Destroy takes effect at the end of the frame, so the old vehicle briefly exists
		// alongside the new one.
		if (CurrentVehicleGO) 
		{
			Destroy(CurrentVehicleGO);
		}
		// VehiclesList must be in the same order as VehicleList, because both are indexed by
		// CurrentVehicleIndex.
		CurrentVehicleGO = Instantiate(Instance.VehiclesList[CurrentVehicleIndex], VehicleTransform.position, VehicleTransform.rotation) as GameObject;
		CurrentVehicleGO.transform.parent = VehicleTransform;
		CurrentVehicleGO.transform.localScale = VehicleTransform.localScale;
		CameraBehaviour.Car = CurrentVehicleGO;
		CurrentVehicleChassis = CurrentVehicleGO.GetComponent<VehicleChassis>();
		CurrentVehicleEngine = CurrentVehicleGO.GetComponent<VehicleEngine>();
	
		// A stored string other than AWD, FWD or RWD leaves the prefab's own drive type in place;
		// the diff type checks below work the same way.
		if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Drive Type") == "AWD")
		{
			CurrentVehicleChassis.driveType = VehicleChassis.DriveType.AWD;
		}
		if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Drive Type") == "FWD")
		{
			CurrentVehicleChassis.driveType = VehicleChassis.DriveType.FWD;
		}

		if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Drive Type") == "RWD")
		{
			CurrentVehicleChassis.driveType = VehicleChassis.DriveType.RWD;
		}
		
		if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Diff Type") == "Locked")
		{
			CurrentVehicleChassis.diffType = VehicleChassis.DiffType.Locked;
		}
		if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Diff Type") == "LimitedSlip")
		{
			CurrentVehicleChassis.diffType = VehicleChassis.DiffType.LimitedSlip;
		}
		if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Diff Type") == "Slip")
		{
			CurrentVehicleChassis.diffType = VehicleChassis.DiffType.Slip;
		}
		
		CurrentVehicleGO.rigidbody.mass = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Mass");
		
		CurrentVehicle.originalWheelSize =  PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "AverageWheelRadius");

		CurrentVehicleChassis.frontSpring = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Front Spring");
	
		CurrentVehicleChassis.frontDamper = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Front Damper");
	
		CurrentVehicleChassis.rearSpring = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Rear Spring");
	
		CurrentVehicleChassis.rearDamper = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Rear Damper");
	
		CurrentVehicleChassis.frontWheelRadius = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Front Wheel Radius");
		// Wheels 0 and 1 take the front radius and wheels 2 and 3 take the rear radius. Each is
		// scaled to the diameter, so a radius of 0.4 gives a local scale of (0.8, 0.8, 0.8).
		Vector3 FrontWheelRadius = new Vector3(CurrentVehicleChassis.frontWheelRadius, CurrentVehicleChassis.frontWheelRadius, CurrentVehicleChassis.frontWheelRadius);
	
		CurrentVehicleChassis.wheelTransforms[0].transform.localScale = FrontWheelRadius * 2;
		
		CurrentVehicleChassis.wheelTransforms[1].transform.localScale = FrontWheelRadius * 2;
		
		CurrentVehicleChassis.rearWheelRadius = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Rear Wheel Radius");
		Vector3 RearWheelRadius = new Vector3(CurrentVehicleChassis.rearWheelRadius, CurrentVehicleChassis.rearWheelRadius, CurrentVehicleChassis.rearWheelRadius);
	
		CurrentVehicleChassis.wheelTransforms[2].transform.localScale = RearWheelRadius * 2;
		
		CurrentVehicleChassis.wheelTransforms[3].transform.localScale = RearWheelRadius * 2;
		
		CurrentVehicleEngine.numberOfGears = PlayerPrefs.GetInt("Vehicle" + CurrentVehicle.VehicleName + "Gears");
		
		CurrentVehicleEngine.finalDriveRatio = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Final Drive Ratio");
		
		// The single stored Suspension Distance is used for both front and rear.
		CurrentVehicleChassis.frontSuspensionDistance = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Suspension Distance");
		
		CurrentVehicleChassis.rearSuspensionDistance = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Suspension Distance");
	
		int EngineNumber = 1;
		
		// With Force Engine and Gearbox set to yes, the engine number comes from this vehicle's
		// entry in the settings instead of the saved upgrade.
		if(GameEngine.GetSettingBlock("Force Engine and Gearbox") == "yes")
		{
			EngineNumber = int.Parse(GameEngine.GetSettingField("Vehicles", CurrentVehicle.VehicleName, "Engine"));
		}
		else
		{
			EngineNumber = PlayerPrefs.GetInt("Vehicle" + CurrentVehicle.VehicleName + "Engine");
		}

		float CentreOfMassAdjustment = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "CentreOfMassAdjustment");
		
		float AdjustCentreOffMassDifference = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "CentreOfMassAdjustmentForSuspension");
		
		// Lowers the prefab's centre of mass by both adjustments. For example, a y of 0.5 with
		// adjustments of 0.2 and 0 gives 0.3.
		CurrentVehicleGO.rigidbody.centerOfMass = new Vector3(CurrentVehicleGO.rigidbody.centerOfMass.x, CurrentVehicleGO.rigidbody.centerOfMass.y - CentreOfMassAdjustment - AdjustCentreOffMassDifference, CurrentVehicleGO.rigidbody.centerOfMass.z);
		
		Instance.SavedCentreOfMass = CurrentVehicleGO.rigidbody.centerOfMass;
		
		InstallEngine(EngineNumber);
		
		int GearboxNumber = 1;
		
		if(GameEngine.GetSettingBlock("Force Engine and Gearbox") == "yes")
		{
			GearboxNumber = int.Parse(GameEngine.GetSettingField("Vehicles", CurrentVehicle.VehicleName, "Gearbox"));
		}
		else
		{
			GearboxNumber = PlayerPrefs.GetInt("Vehicle" + CurrentVehicle.VehicleName + "Gearbox");
		}
		
		InstallTransmission(GearboxNumber);
		
		// Get rid of any chains that already exist
		Destroy(GameObject.Find("Chain1(Clone)"));
		Destroy(GameObject.Find("Chain2(Clone)"));
		
		
		// Get rid of any chain link collections that already exist
		Destroy(GameObject.Find("Chain1s_Rope"));
		Destroy(GameObject.Find("Chain2s_Rope"));
		
		// Lock Vehicle if not world selected
		if(!CurrentVehicle.Active && Application.loadedLevelName == "Menu")
		{
			Transform VehiclePos = CurrentVehicleGO.transform;
			Vector3 ChainPos = VehicleTransform.position;
			Instantiate(Instance.Chain1, ChainPos, VehiclePos.rotation);
			
			ChainPos = VehicleTransform.position;
			Quaternion ChainRotation = Quaternion.Euler(VehiclePos.rotation.eulerAngles.x, VehiclePos.rotation.eulerAngles.y + 90, VehiclePos.rotation.eulerAngles.z);
			Instantiate(Instance.Chain2, ChainPos, ChainRotation);
		
			Instance.StartCoroutine(LockChainAfterDelay(VehicleTransform));
		}
		
		//Remove crash collider if in menu
		if(Application.loadedLevelName == "Menu")
			Destroy(CurrentVehicleGO.transform.Find("crashcolliders").gameObject);

		// Started after the crashcolliders Destroy, so the saved centre of mass is written again
		// once that removal is done.
		Instance.StartCoroutine(Instance.SetCentreMass());
	}
	
	public static void ChangeEngine(int NewEngineNumber)
	{
		// Saves the choice first so that later spawns use it, then applies it to the current
		// engine and refreshes the menu specs.
		PlayerPrefs.SetInt("Vehicle" + CurrentVehicle.VehicleName + "Engine", NewEngineNumber);
		InstallEngine(NewEngineNumber);
		
		Menu.RefreshSpecs();
	}
	
	public static void ChangeTransmission(int NewTransmissionNumber)
	{
		PlayerPrefs.SetInt("Vehicle" + CurrentVehicle.VehicleName + "Gearbox", NewTransmissionNumber);
		InstallTransmission(NewTransmissionNumber);
		
		Menu.RefreshSpecs();
	}
	
	private static void InstallTransmission(int TransmissionNumber)
	{
		GameObject InstantiatedGameObject;
		// Any number other than 2 or 3 falls back to the first set.
		GameObject[] Transmission = Instance.VehicleTransmission1;
		
		if(TransmissionNumber == 1)
		{
			Transmission = Instance.VehicleTransmission1;
		}
		if(TransmissionNumber == 2)
		{
			Transmission = Instance.VehicleTransmission2;
		}
		if(TransmissionNumber == 3)
		{
			Transmission = Instance.VehicleTransmission3;
		}
		
		// In the menu every vehicle gets the shared MenuGearBox, so the chosen number only matters
		// in other levels.
		if(Application.loadedLevelName == "Menu")
		{
			InstantiatedGameObject = Instantiate(Instance.MenuGearBox) as GameObject;
		}
		else
		{
			InstantiatedGameObject = Instantiate(Transmission[CurrentVehicleIndex]) as GameObject;
		}
		
		// The spare object exists only long enough to read its SpareGearbox gear ratios.
		CurrentVehicleEngine.gearRatios = InstantiatedGameObject.GetComponent<SpareGearbox>().gearRatios;
		
		Destroy(InstantiatedGameObject);
	}
	
	private static void InstallEngine(int EngineNumber)
	{
		GameObject InstantiatedGameObject;
		// As with transmissions, any number other than 2 or 3 uses the first engine set, and in
		// the menu the shared MenuEngine is used instead.
		GameObject[] Engine = Instance.VehicleEngine1;
		
		if(EngineNumber == 1)
		{
			Engine = Instance.VehicleEngine1;
		}
		if(EngineNumber == 2)
		{
			Engine = Instance.VehicleEngine2;
		}
		if(EngineNumber == 3)
		{
			Engine = Instance.VehicleEngine3;
		}
		
		if(Application.loadedLevelName == "Menu")
		{
			InstantiatedGameObject = Instantiate(Instance.MenuEngine) as GameObject;
		}
		else
		{
			InstantiatedGameObject = Instantiate(Engine[CurrentVehicleIndex]) as GameObject;
		}
		
		// The spare object exists only long enough to read its SpareEngine torque curve.
		CurrentVehicleEngine.torqueCurve = InstantiatedGameObject.GetComponent<SpareEngine>().torqueCurve;
		
		Destroy(InstantiatedGameObject);
	}
	
	private static IEnumerator LockChainAfterDelay(Transform VehicleTransform)
	{
		// Wait for the chains to rest
		yield return new WaitForSeconds(.1f);		
		
		// Runs 0.1 s after the chains spawn and finds the rope containers by name. If Find returns
		// null, the parenting line throws.
		GameObject ChainItems1 = GameObject.Find("Chain1s_Rope");	
		ChainItems1.transform.parent = VehicleTransform;
		
		foreach(Transform Item in ChainItems1.transform)
		{		
			Transform ChainLink = Item.Find("ChainLink(Clone)");
			if(ChainLink)
			{
				ChainLink.gameObject.layer = 8;
			}
		}
		
		GameObject ChainItems2 = GameObject.Find("Chain2s_Rope");	
		ChainItems2.transform.parent = VehicleTransform;
		
		foreach(Transform Item in ChainItems2.transform)
		{		
			Transform ChainLink = Item.Find("ChainLink(Clone)");
			if(ChainLink)
			{
				ChainLink.gameObject.layer = 8;
			}
		}
		
		// After another 6.5 s each link loses its collider, joint and rigidbody, so the chains
		// stop simulating and stay in their settled pose as children of the anchor.
		yield return new WaitForSeconds(6.5f);
		
		// Checked again because a later spawn may have destroyed the ropes during the wait.
		if(ChainItems1)
		{
			foreach(Transform Item in ChainItems1.transform)
			{
			
				// Clean up
				Destroy(Item.GetComponent<BoxCollider>());
				Destroy(Item.GetComponent<CharacterJoint>());
				Destroy(Item.rigidbody);
			}
		}
		if(ChainItems2)
		{
			foreach(Transform Item in ChainItems2.transform)
			{
			
				// Clean up
				Destroy(Item.GetComponent<BoxCollider>());
				Destroy(Item.GetComponent<CharacterJoint>());
				Destroy(Item.rigidbody);
			}
		}
		
	}
	
	///--------------------------------
	/// GET THE NEXT VEHICLE
	///--------------------------------
	public static void GetNextVehicle(Transform VehicleTransform)
	{
		// Wraps past the last vehicle to index 0; GetPreviousVehicle wraps from 0 to the last.
		CurrentVehicleIndex++;
		
		if(CurrentVehicleIndex >= Instance.VehicleList.Count)
		{
			CurrentVehicleIndex = 0;
		}
		
		CurrentVehicle = Instance.VehicleList[CurrentVehicleIndex];
		
		InstantiateVehicle();
		
		// Saved so that a level without forced settings starts with this vehicle.
		PlayerPrefs.SetInt("LastActiveVehicle", CurrentVehicleIndex);
	}
	
	///--------------------------------
	/// GET THE PREVIOUS VEHICLE
	///--------------------------------
	public static void GetPreviousVehicle(Transform VehicleTransform)
	{
		CurrentVehicleIndex--;
		
		if(CurrentVehicleIndex < 0)
		{
			CurrentVehicleIndex = Instance.VehicleList.Count - 1;
		}
		
		CurrentVehicle = Instance.VehicleList[CurrentVehicleIndex];
		
		InstantiateVehicle();
		
		PlayerPrefs.SetInt("LastActiveVehicle", CurrentVehicleIndex);
		
	}
	
	///--------------------------------
	/// ACTIVATE THE VEHICLE
	///--------------------------------
	public static void ActivateVehicle()
	{
		// The unlock lasts across sessions, but the menu chains are only removed by the next
		// spawn.
		CurrentVehicle.Active = true;
		PlayerPrefs.SetInt("Vehicle" + CurrentVehicle.VehicleName + "Active", 1);
	}
	

}
