/*
 * Holds the level's terrain type and maps it to impact and dust effect prefabs kept on
 * LevelBehavior. On Awake and on later level loads, it instantiates LevelSpecificPrefab once as
 * "LevelSpecific". In DalraRix, on a first visit to Level2 or Level5 before newsletter signup,
 * time is frozen and Start shows a signup message and hides LevelSpecific. The button callbacks
 * resume time and reactivate it. Start also records the level number if none is set, then picks
 * ImpactParticles.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System;


public class TerrainSpecific : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start once LevelBehavior exists; AdjustParticleSize reads it.
	/// </summary>
	[HideInInspector]
	public GameObject ImpactParticles;
	public bool demoForLanroraClient;
	public TerrainSpecific.enumTerrainType TerrainType;
	/// <summary>
	/// The four Dalrarix values get their own impact particles in Start, while the Lanrora values
	/// fall to the default there; GetDustPrefab has a separate dust prefab for each value.
	/// </summary>
	public enum enumTerrainType
	{
		SnowDalrarix,
		DesertDalrarix,
		GrassDalrarix,
		Grass2Dalrarix,
		GrassLanrora,
		TropicalLanrora,
		DesertLanrora,
		SnowLanrora
	}

	/// <summary>
	/// Set once the prefab has been instantiated, so the Awake and OnLevelWasLoaded calls create at
	/// most one copy per component.
	/// </summary>
	private bool PreviousVersionExists = false;
	public GameObject LevelSpecificPrefab;
	/// <summary>
	/// Looked up by name in Start only when the signup prompt is shown; the button callbacks
	/// reactivate it, so they rely on that lookup having run.
	/// </summary>
	GameObject LevelSpecific;
	
	// music:
	public AudioClip LevelIntro;
	public AudioClip LevelMain;
	
	// static instance to allow access to this class from other classes
	public static GameObject ThisGameObject;
	private static TerrainSpecific instance;
	/// <summary>
	/// Reading this before Start has set ThisGameObject fails.
	/// </summary>
	public static TerrainSpecific Instance
	{
		get
		{
			if (instance == null)
				instance = ThisGameObject.GetComponent<TerrainSpecific>();
			return instance;
		}
	}
	
	

	
		/// <summary>
		/// StartCoroutine runs WaitForGamebehaviour up to its first yield at once, so if Levels
		/// already exists the pause is applied before the prefab is instantiated.
		/// </summary>
		void Awake()
	{
		StartCoroutine(WaitForGamebehaviour());
	    if (PreviousVersionExists == false)
	    {
	        LoadLevelSpecificPrefab();
	    }
	}

	/// <summary>
	/// Repeats the load on later scene loads; once PreviousVersionExists is true it does nothing.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
	    if (PreviousVersionExists == false)
	    {
	        LoadLevelSpecificPrefab();
	    }
	}
	
	/// <summary>
	/// Waits a frame at a time until Levels has registered its object, then stops time under the
	/// same conditions that make Start show the signup message. Start sets LevelTwoFirstStart and
	/// LevelFiveFirstStart to 1, so if Start gets there first this check no longer matches.
	/// </summary>
	private IEnumerator WaitForGamebehaviour()
	{
		while (Levels.ThisGameObject == null)
        {
            yield return true;
        }
		
		if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
		{
			if ((Application.loadedLevelName == "Level2") && (PlayerPrefs.GetInt("LevelTwoFirstStart") != 1) && (PlayerPrefs.GetInt("NewsletterSignupCompleted") != 1))
			{
			    Time.timeScale = 0.0f;
			    
			}
			
			if ((Application.loadedLevelName == "Level5") && (PlayerPrefs.GetInt("LevelFiveFirstStart") != 1) && (PlayerPrefs.GetInt("NewsletterSignupCompleted") != 1))
			{
			    Time.timeScale = 0.0f;
				Debug.Log("WaitForGamebehaviour");
			}
		}

	}
	
	
	
	void LoadLevelSpecificPrefab()
	{

	    // Only scenes whose name contains "Level" get the prefab. The copy sits at the origin with
	    // no parent and is renamed so Start can find it by name.
	    if (Application.loadedLevelName.Contains("Level") && LevelSpecificPrefab != null)
	    {
	        GameObject tempItem = Instantiate(LevelSpecificPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
	        tempItem.name = "LevelSpecific";
	        tempItem.transform.parent = null;
	        PreviousVersionExists = true;
	    }
	}
	
	/// <summary>
	/// Handler for the two-field signup box. If the player submits while ReadyToSubmit is set, it
	/// passes both fields on, clears the flag, resumes time and reactivates LevelSpecific. If they
	/// submit while not ready, it only calls CheckForShake and the game stays paused. Cancelling
	/// resumes time and reactivates LevelSpecific.
	/// </summary>
	void ClientPromtButtonPressed(bool Submitted, string inputbox1, string inputbox2)
	{
		if (Submitted)
		{
			if (ClientInteraction.Instance.ReadyToSubmit)
			{
				ClientInteraction.Instance.twoFieldPromptTextEntered(inputbox1,inputbox2);
				Debug.Log("Info To Be Submitted: " + inputbox1 + " " + inputbox2);
				ClientInteraction.Instance.ReadyToSubmit = false;
				Time.timeScale = 1.0f;
    			LevelSpecific.SetActive(true);
			}
			else
			{
				ClientInteraction.Instance.CheckForShake();
			}
		}
		else
		{
			Time.timeScale = 1.0f;
    		LevelSpecific.SetActive(true);
		}
	}
	
	/// <summary>
	/// Handler for the first message. Accepting opens the two-field box with
	/// ClientPromtButtonPressed as its handler and hides the message root, leaving time stopped;
	/// declining resumes time and reactivates LevelSpecific.
	/// </summary>
	void ClientMessageButtonPressed(bool accept)
	{
		if (accept)	
		{
			ClientInteraction.Instance.DisplayClientInputBox(
																"Newsletter Signup", 
																"Name and Surname", 
																"Email Address", 
																true,
																ClientPromtButtonPressed
															);
			ClientInteraction.Instance.ClientMessageRoot.gameObject.SetActive(false);
		}
		else
		{
			Time.timeScale = 1.0f;
    		LevelSpecific.SetActive(true);
		}	
	}
	
	IEnumerator Start()
	{
		ThisGameObject = this.gameObject;
		
		// The prompts below go through ClientInteraction.Instance, so Start waits a frame at a
		// time until it exists.
		while (ClientInteraction.ThisGameObject == null)
        {
        	yield return true;
        }
        
		if (GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.DalraRix)
		{
			if ((Application.loadedLevelName == "Level2") && (PlayerPrefs.GetInt("LevelTwoFirstStart") != 1) && (PlayerPrefs.GetInt("NewsletterSignupCompleted") != 1))
			{
			    // Marked before the message is shown, so the prompt appears only on the first
			    // visit, whichever button is pressed.
			    PlayerPrefs.SetInt("LevelTwoFirstStart", 1);
			    
				ClientInteraction.Instance.DisplayClientMessage(
															    "Free T-bucks!",
															    "Please sign up for our newsletter." + "\r\n" + "We will only use this to announce new game releases." + "\r\n" + "You will earn " + GameEngine.GetSettingBlock("Sign up for Newsletter Reward") + " TBucks just by signing up." + "\r\n" + "This will only take a second.",
															    true, 
															    true,
															    "Not Now",
															    "Sign Up",
															    ClientMessageButtonPressed
															    );
				// Relies on Awake having instantiated and renamed the level prefab.
				LevelSpecific = GameObject.Find("LevelSpecific");
			    LevelSpecific.SetActive(false);
			}
			
			if ((Application.loadedLevelName == "Level5") && (PlayerPrefs.GetInt("LevelFiveFirstStart") != 1) && (PlayerPrefs.GetInt("NewsletterSignupCompleted") != 1))
			{
			    PlayerPrefs.SetInt("LevelFiveFirstStart", 1);
			    
				ClientInteraction.Instance.DisplayClientMessage(
															    "Free T-bucks!",
															    "Please sign up for our newsletter." + "\r\n" + "We will only use this to announce new game releases." + "\r\n" + "You will earn " + GameEngine.GetSettingBlock("Sign up for Newsletter Reward") + " TBucks just by signing up." + "\r\n" + "This will only take a second.",
															    true,
															    true,
															    "Not Now",
															    "Sign Up",
															    ClientMessageButtonPressed
															    );
				LevelSpecific = GameObject.Find("LevelSpecific");
			    LevelSpecific.SetActive(false);
			}
		}
		
		
		if (!Levels.levelHasBeenSet)
		{
			// Strips every non-digit from the scene name, so "Level12" gives "12", which is passed
			// to Levels.SetCurrentLevel.
			Regex rgx = new Regex("[^0-9]");
		    string CurrentLevel = rgx.Replace(Application.loadedLevelName, string.Empty);
			//we have to do this either when the player visits the results page or if we didnt even hit the results page then
			//we have to do this first time the game boots up
			Levels.SetCurrentLevel(CurrentLevel);
		}
		
		// ImpactParticles comes from LevelBehavior, so Start waits for it to register.
		while (LevelBehavior.ThisGameObject == null)
		{
		   yield return true;
		}
		
		switch (TerrainType)
	    {
	        case TerrainSpecific.enumTerrainType.SnowDalrarix:
	            ImpactParticles = LevelBehavior.Instance.ImpactParticlesSnow;
	            break;
	           
	        case TerrainSpecific.enumTerrainType.DesertDalrarix:
	            ImpactParticles = LevelBehavior.Instance.ImpactParticlesDesert;
	            break;
	            
	        case TerrainSpecific.enumTerrainType.GrassDalrarix:
	            ImpactParticles = LevelBehavior.Instance.ImpactParticlesGrass;
	            break;
				
			case TerrainSpecific.enumTerrainType.Grass2Dalrarix:
				ImpactParticles = LevelBehavior.Instance.ImpactParticlesGrass2;
				break;
				
	        // Every Lanrora type takes the Grass2 impact particles.
	        default:
	            ImpactParticles = LevelBehavior.Instance.ImpactParticlesGrass2;
	            break;
	       
	    }
	    	
	}
	
	/// <summary>
	/// Returns the dust prefab for the terrain type; only a value outside the enum gives null.
	/// </summary>
	public GameObject GetDustPrefab()
	{
	    switch (TerrainType)
	    {
	        case TerrainSpecific.enumTerrainType.SnowDalrarix:
	            return LevelBehavior.Instance.snowDalrarixDustPrefab;

	        case TerrainSpecific.enumTerrainType.DesertDalrarix:
	            return LevelBehavior.Instance.desertDalrarixDustPrefab;
	            
	        case TerrainSpecific.enumTerrainType.GrassDalrarix:
	            return LevelBehavior.Instance.grassDalrarixDustPrefab;

	        case TerrainSpecific.enumTerrainType.Grass2Dalrarix:
	            return LevelBehavior.Instance.grass2DalrarixDustPrefab;

	        case TerrainSpecific.enumTerrainType.GrassLanrora:
	            return LevelBehavior.Instance.grassLanroraDustPrefab;

			case TerrainSpecific.enumTerrainType.DesertLanrora:
				return LevelBehavior.Instance.desertLanroraDustPrefab;
			
			case TerrainSpecific.enumTerrainType.TropicalLanrora:
				return LevelBehavior.Instance.tropicalLanroraDustPrefab;
			
			case TerrainSpecific.enumTerrainType.SnowLanrora:
				return LevelBehavior.Instance.snowLanroraDustPrefab;
				
	        default:
	            return null;
	    }
	}
	
	/// <summary>
	/// Sizes both shockwave particle systems to a fifth of the car's speed, so 20 units per second
	/// gives a start size of 4. It needs Start to have set ImpactParticles and both named children
	/// to exist.
	/// </summary>
	public void AdjustParticleSize()
	{
		float vel = Vehicles.CurrentVehicleGO.rigidbody.velocity.magnitude;
		ImpactParticles.transform.Find("ShockWaveDust").GetComponent<ParticleSystem>().startSize = vel/5;
		ImpactParticles.transform.Find("ShockWaveFinal").GetComponent<ParticleSystem>().startSize = vel/5;	
	}
}
