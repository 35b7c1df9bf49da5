/*
 * Ends a level when an object on layer 8 enters this trigger. It records timing and attempt counts
 * through GA.API design events, brakes the current vehicle and freezes it two seconds later, shows
 * the completion screen for the running game type, and moves on in the level list. Start must run
 * first: it publishes this object for Instance, resets LevelCompleted and loads the cheat switch
 * that Update reads. When cheats are allowed, Update lets keys or strong device tilt run the same
 * completion path or a vehicle jump, and the tilt path is gated by codes checked in IsCheatCode.
 */
using UnityEngine;
using System.Collections;

public class EndCollider : MonoBehaviour
{
	public static GameObject  Car;
	/// <summary>
	/// Static, so it outlives this component; Start clears it on each level load and OnTriggerEnter
	/// sets it so completion runs once per load.
	/// </summary>
	public static bool 		  LevelCompleted;
	/// <summary>
	/// Set per scene in the inspector; it decides whether completion shows the all-levels screen
	/// and whether ActivateNextLevel is called at the end.
	/// </summary>
	public 	   bool thisIsTheLastLevel;

	/// <summary>
	/// Assigned in Start; Instance reads it, so Instance must not be used before some EndCollider
	/// has started.
	/// </summary>
	public static GameObject ThisGameObject;
	/// <summary>
	/// Static and never reset in Start, so an unlocked cheat stays on across later level loads for
	/// the rest of the session.
	/// </summary>
	public static bool EnableJumpCheat;
	public static bool AskJumpCheat=true;  // set this to true so the promt will fire at the start of the game
	
	public static bool EnableLevelCompleteCheat;
	public static bool AskLevelCompleteCheat=true;  // set this to true so the promt will fire at the start of the game
	
	
	/// <summary>
	/// Holds the "Enable Cheats" setting; Update turns cheats on only when it equals "yes" exactly.
	/// </summary>
	private string CheatsEnabled;
	
	private static EndCollider instance;
	/// <summary>
	/// Lazily fetches the component from ThisGameObject on first access and caches it.
	/// </summary>
	public static EndCollider Instance 
	{
		get 
		{
			if(instance == null) 
			{
				instance = ThisGameObject.GetComponent<EndCollider>();
			}
			return instance;
		 }
	}	

	
	/// <summary>
	/// Each load adds one to a per-level counter; for example, a stored 2 becomes 3, and that value
	/// is the one sent when the level is finished.
	/// </summary>
	void Start () 
	{
		
		ThisGameObject = this.gameObject;
		
		LevelCompleted=false;
		
		GetEnableCheatsFromGameSettings();
		
		// save amount of times as PlayerPrefs
		PlayerPrefs.SetFloat("AmountOfTimesUserPlayedBeforeFinishing"+Application.loadedLevelName, PlayerPrefs.GetFloat("AmountOfTimesUserPlayedBeforeFinishing"+Application.loadedLevelName)+1 );
		
	}
	
	/// <summary>
	/// Each call starts the gift check first, even if the entering object is not on layer 8 or the
	/// level is already complete.
	/// </summary>
	public void OnTriggerEnter (Collider other) 
	{
		
		StartCoroutine(FreeGift());
		
		if (other.gameObject.layer == 8 )
		{	
			if(!LevelCompleted)
			{
				float TimeToCompleteThisLevel;
				TimeToCompleteThisLevel=TimeCounter.Instance.TotalTimeToCompleteLevel();

				// Completion analytics are sent only when neither cheat has been unlocked, so
				// cheat-assisted finishes are left out.
				if(EnableJumpCheat==false && EnableLevelCompleteCheat==false)
				{	
					GA.API.Design.NewEvent("LevelCompleted:"+Application.loadedLevelName);
					GA.API.Design.NewEvent("LevelCompleted:CoinsForLevel:"+Application.loadedLevelName, GoldCoinBehaviour.CoinsForThisRound);
					GA.API.Design.NewEvent("LevelCompleted:TotalCoinsAtLevel:"+Application.loadedLevelName, PlayerPrefs.GetInt("Coins")); 
					GA.API.Design.NewEvent("LevelCompleted:TimeToCompleteLevel:"+Application.loadedLevelName, TimeToCompleteThisLevel);
					GA.API.Design.NewEvent("LevelCompleted:AmountOfTimesUserPlayedBeforeFinishing:"+Application.loadedLevelName, PlayerPrefs.GetFloat("AmountOfTimesUserPlayedBeforeFinishing"+Application.loadedLevelName));
				}
				
				Vehicles.Instance.SwitchOffAllSoundsCurrentVehicle();
				
				// disable controls
				Vehicles.CurrentVehicleGO.GetComponent<VehicleControl>().BreakLight.SetActive(true);
				// A drag of 5 makes the car coast to a stop; DisableVehiclePhysics freezes it
				// fully after two seconds.
				Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().drag=5.0f;
				
				LevelCompleted=true;
				
				Levels.CurrentLevel.TimeToCompleteThisLevel = TimeToCompleteThisLevel;
				
				Debug.Log("Don't delete this comment!!! Float time to complete this level:"+TimeToCompleteThisLevel+" TotalCoinsForRound: "+GoldCoinBehaviour.CoinsForThisRound);
				TimeCounter.Instance.PauseCounter();
			
				
				if(GameBehaviour.Instance.gameName==GameBehaviour.enumGameName.Racer)
				{
				
					if (thisIsTheLastLevel  == true)
					{
						// A last-level scene still moves on while the list has more entries; for
						// example, at index 3 of 5 it activates level 4, and only at index 4 does
						// it show the final screen.
						if(Levels.CurrentLevelIndex+1 < (Levels.Instance.LevelList).Count)
						{
							Debug.Log("LevelListCountEndCollider: "+Levels.Instance.LevelList.Count);
							Levels.ActivateNextLevel();
							GameObject.Find("HUD").GetComponent<Hud>().ShowLevelControls("LevelCompleted");
						}
						else
						{
							GameObject.Find("HUD").GetComponent<Hud>().ShowLevelControls("AllLevelsCompleted");
							// LevelName is run through int.Parse, so the final level's name must
							// be purely numeric or this throws.
							PlayerPrefs.SetInt("FinalLevelCompleted",int.Parse(Levels.Instance.LevelList[(Levels.CurrentLevelIndex)].LevelName));
							
							// Swithc off Sound (siren)...
							Hud.Instance.SwitchoffCarSounds();
						}
					}
					
					else 
					{
						GameObject.Find("HUD").GetComponent<Hud>().ShowLevelControls("LevelCompleted");
					}
				}
				
				if((GameBehaviour.Instance.gameName==GameBehaviour.enumGameName.DalraRix))
				{
				
				
					if (thisIsTheLastLevel  == true)
					{
					
						GameObject.Find("UI Root (2D)Hud").GetComponent<DALRARIXHud>().ShowLevelControls("AllLevelsCompleted");
					}
					
					else
					{
						GameObject.Find("UI Root (2D)Hud").GetComponent<DALRARIXHud>().ShowLevelControls("LevelCompleted");
					}
				}
				
				// The last-level scene is skipped here because the Racer branch above already
				// handled advancing for it.
				if(thisIsTheLastLevel==false)
				{
					Levels.ActivateNextLevel();	
				}
				
				StartCoroutine( DisableVehiclePhysics());
			}
		}
	}
	
	
	
	/// <summary>
	/// The dialog callback adds the reward only when Accepted is false, then resumes time that
	/// FreeGift set to zero.
	/// </summary>
	void AddGiftCoins (bool Accepted)
	{
  		
		
		if (Accepted == false)
		{
			string GiftCoins = GameEngine.GetSettingBlock("Game Rating Reward");
			Coins.AddCoins(int.Parse(GiftCoins));
		}
		
		// unpause the game
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// The "Game Rating At Levels" setting is a comma list of numbers, each shifted down by one;
	/// for example, "3,5" targets scenes "Level2" and "Level4". Each scene gets the gift once,
	/// tracked by a "FreeGift" key in PlayerPrefs, and nothing happens once "Allready Rated App" is
	/// 1.
	/// </summary>
	IEnumerator FreeGift()
	{
		if(PlayerPrefs.GetInt("Allready Rated App") != 1)
		{
			string LevelsToDisplay = GameEngine.GetSettingBlock("Game Rating At Levels");
			
			string[] LevelNumbers = LevelsToDisplay.Split(new char[] { ',' });
			
			foreach(string LevelInArray in LevelNumbers)
			{
				// int.Parse throws if an entry is not a whole number, such as one with spaces or
				// an empty entry.
				int level = int.Parse(LevelInArray) - 1;
				
				string ActiveLevel = "Level" + level.ToString();
				
				if(PlayerPrefs.GetInt("FreeGift"+ActiveLevel) != 1 && ActiveLevel == Application.loadedLevelName)
				{
					PlayerPrefs.SetInt("FreeGift"+ActiveLevel, 1);
					
					// pause the game
					Time.timeScale = 0.0f;
					
					ClientInteraction.Instance.DisplayClientMessage("Loyal Player Gift!!", "You have just received 500 T-Bucks!\r\nUse it wisely in the store!!", true, false, "Thanks!", string.Empty, AddGiftCoins, true, false, false, false, true);
				}
			}
		}
		
		yield return true;
	}
	
	IEnumerator DisableVehiclePhysics()
	{
		yield return new WaitForSeconds(2);
		Vehicles.CurrentVehicleGO.GetComponent<VehicleChassis>().enabled = false;
		Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().Sleep();
		Vehicles.CurrentVehicleGO.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
	}
	
	/// <summary>
	/// A non-empty code that was accepted before is stored in PlayerPrefs under the setting name
	/// and passes at once, without another expiry check.
	/// </summary>
	bool IsCheatCode(string testString, string settingsVariable)
	{
		
		if(!string.IsNullOrEmpty(testString) && testString==PlayerPrefs.GetString(settingsVariable))
		{
			return true;
		}
		
		
		string CheatsToDisplay = GameEngine.GetSettingBlock(settingsVariable);
		
		// Each line must be "code,date" with the date in yyyy-MM-dd; a line without a comma or
		// with another format makes the split or the parse throw.
		string[] Cheats = CheatsToDisplay.Split(new char[] { '\n' });  // returns cheat code \n expiry date
		
		foreach(string Cheat in Cheats)
		{	
		
			string[] SplitCheat = Cheat.Split(new char[] { ',' });
			
			string format = "yyyy-MM-dd";
			
			System.DateTime parsedDate = System.DateTime.ParseExact(SplitCheat[1] ,format,null);

			
			// A match must also be unexpired; it is then saved so that later checks succeed
			// through the stored value.
			if(SplitCheat[0] == testString && parsedDate > System.DateTime.Now)
			{
				PlayerPrefs.SetString(settingsVariable, testString);
				return true;
			}
		}
		
			
		return false;
	}
		
	void ActivateLevelCompleteCheat (string Cheat)
	{
		
		if ( IsCheatCode (Cheat, "Skip Level Cheat Codes"))
		
		{
			EnableLevelCompleteCheat=true;	
			AskLevelCompleteCheat = false;  // so we don't get prompted again. 
		}
		
	}
	
	
	/// <summary>
	/// Callback for the input box. The code is submitted only while ReadyToSubmit is true, and
	/// clearing the flag lets one entry through per readiness; otherwise control passes to
	/// CheckForShake.
	/// </summary>
	void LevelCompleteCheatPromt( bool Accepted, string CheatEntered, string Something)
	{
		if (Accepted) 
		{
			Something=string.Empty;
			
			

			
			Debug.Log("Cheat To Be Submitted: "+CheatEntered);
		
			if(ClientInteraction.Instance.ReadyToSubmit)
			{
				                  ClientInteraction.Instance.ReadyToSubmit=false;
				                  ActivateLevelCompleteCheat(CheatEntered);
			}
			else
			{
				ClientInteraction.Instance.CheckForShake();
			}
		}
			
			
		
	}
	
	void ActivateJumpCheat (string Cheat)
	{
		
		if ( IsCheatCode (Cheat, "Jump Cheat Codes"))
		
		{
			EnableJumpCheat=true;	
			AskJumpCheat = false;  // so we don't get prompted again. 
		}
		
	}
	/// <summary>
	/// Same flow as LevelCompleteCheatPromt, but it checks against the jump code list.
	/// </summary>
	void JumpCheatPromt( bool Accepted, string CheatEntered, string Something)
	{
		if (Accepted) 
		{
			Something=string.Empty;
			
			Debug.Log("Cheat To Be Submitted: "+CheatEntered);
		
			if(ClientInteraction.Instance.ReadyToSubmit)
			{
				                  ClientInteraction.Instance.ReadyToSubmit=false;
				                  ActivateJumpCheat(CheatEntered);
			}
			else
			{
				ClientInteraction.Instance.CheckForShake();
			}
		}
			
			
		
	}
	
	void GetEnableCheatsFromGameSettings()
	{
		// Get Cheat enabler form game settings
		CheatsEnabled = GameEngine.GetSettingBlock("Enable Cheats");
	}

	/// <summary>
	/// Every branch here needs debug mode or the "yes" cheat setting. GetKey is true on each frame
	/// the key is held, so each held frame repeats its action.
	/// </summary>
	void Update()
{
	if(GameEngine.Instance.DebugMode==true || CheatsEnabled=="yes")
	{
		
		if(Input.GetKey(KeyCode.E))
		{
			Transform HullMesh;
			
			HullMesh = Vehicles.CurrentVehicleGO.gameObject.transform.Find("Body/Hull 0");
			
			// Feeds the hull's collider into the normal trigger path; it completes the level only
			// if that collider's object is on layer 8.
			OnTriggerEnter(HullMesh.gameObject.GetComponent<MeshCollider>());	
		}
		
		
		// Jump: lifts the car 30 units and moves it 6 along x, casts straight down, snaps it to
		// the hit point and raises its local y by 2. It stays in the air if nothing is below.
		if(Input.GetKey(KeyCode.J))
		{
			Vehicles.CurrentVehicleGO.gameObject.transform.position = new Vector3(Vehicles.CurrentVehicleGO.gameObject.transform.position.x ,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.y + 30,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.z);
			
			Vehicles.CurrentVehicleGO.gameObject.transform.position = new Vector3(Vehicles.CurrentVehicleGO.gameObject.transform.position.x +6 ,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.y ,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.z);
			RaycastHit mouseResult;
			
			if(Physics.Raycast(Vehicles.CurrentVehicleGO.gameObject.transform.position, -Vector3.up, out mouseResult)) 
			{
				Vehicles.CurrentVehicleGO.gameObject.transform.position = mouseResult.point;
				
				Vehicles.CurrentVehicleGO.gameObject.transform.localPosition = new Vector3(Vehicles.CurrentVehicleGO.gameObject.transform.localPosition.x,
																				  		  Vehicles.CurrentVehicleGO.gameObject.transform.localPosition.y +2,
																						  Vehicles.CurrentVehicleGO.gameObject.transform.localPosition.z);
			}
		}
		// Acceleration above 1 on an axis means a strong tilt or shake: x opens the skip-level
		// code prompt, z opens the jump prompt.
		if(Input.acceleration.x > 1) 
		{
			if(AskLevelCompleteCheat==true)
			{
				ClientInteraction.Instance.DisplayClientInputBox("Cheat Code","Enter Cheat Here", string.Empty, false,LevelCompleteCheatPromt);
			}
			
		   

			// Once a code is accepted, Ask is cleared, so the prompt stops and the action runs
			// directly.
			if(EnableLevelCompleteCheat==true)
			{
				// no prompt

				Transform HullMesh;
			
				HullMesh = Vehicles.CurrentVehicleGO.gameObject.transform.Find("Body/Hull 0");
			
				OnTriggerEnter(HullMesh.gameObject.GetComponent<MeshCollider>());	
			}
		}
		if(Input.acceleration.z > 1) 
		{
			
			if(AskJumpCheat==true)
			{
				ClientInteraction.Instance.DisplayClientInputBox("Cheat Code","Enter Cheat Here", string.Empty,false,JumpCheatPromt);
			}
			
		   

			if(EnableJumpCheat==true)
			{
				// no prompt

				
				Vehicles.CurrentVehicleGO.gameObject.transform.position = new Vector3(Vehicles.CurrentVehicleGO.gameObject.transform.position.x ,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.y + 30,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.z);
			
				Vehicles.CurrentVehicleGO.gameObject.transform.position = new Vector3(Vehicles.CurrentVehicleGO.gameObject.transform.position.x +6 ,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.y ,
																				  Vehicles.CurrentVehicleGO.gameObject.transform.position.z);

				RaycastHit mouseResult;
			
				if(Physics.Raycast(Vehicles.CurrentVehicleGO.gameObject.transform.position, -Vector3.up, out mouseResult)) 
				{
					Vehicles.CurrentVehicleGO.gameObject.transform.position = mouseResult.point;
				
					Vehicles.CurrentVehicleGO.gameObject.transform.localPosition = new Vector3(Vehicles.CurrentVehicleGO.gameObject.transform.localPosition.x,
																				  		  		Vehicles.CurrentVehicleGO.gameObject.transform.localPosition.y +2,
																						  		Vehicles.CurrentVehicleGO.gameObject.transform.localPosition.z);
				}
			
			}
		}
  	}
}
	
}
