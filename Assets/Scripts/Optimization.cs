/*
 * Adapts rendering cost to the measured frame rate. Awake lowers texture resolution on low-memory
 * devices. Start records the scene's original terrain, shadow, fog and camera-effect values as
 * upper limits, can drop them all to their lowest, and launches the Optimize coroutine. That
 * coroutine reads FPSCounter.FramesPerSec and walks the stages of enumCurrentOptimization: a low
 * rate turns the current setting down and, once it bottoms out, steps back a stage; a high rate
 * turns it up and, at its recorded limit, moves to the next. FPSCounter calls
 * GetOptimizationMessage to display the current stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Optimization : MonoBehaviour 
{
	
	/// <summary>
	/// Camera components whose type name appears in PostRenderEffectsScriptNames; static, so it is
	/// shared by every Optimization and rebuilt by SetupPostRenderEffects.
	/// </summary>
	static List<Behaviour> PostRenderEffects = new List<Behaviour>();
	
	public bool optimize = true;
	/// <summary>
	/// Inspector choice copied into the static startFromLowestValues in Start, so the static
	/// SetupPostRenderEffects can read it.
	/// </summary>
	public bool shouldStartFromLowestValues = true;
	static bool startFromLowestValues = true;
	
	/// <summary>
	/// Each of these flags enables one stage; Start copies it into the matching use* field, which
	/// is cleared again when the needed camera effect or fog is absent.
	/// </summary>
	public bool DetailDensity = true;
	public bool Shadows = true;
	public bool DetailDistance1 = true;
	public bool Fog = true;
	public bool BloomAndLensFlares = true;
	public bool Vignetting = true;
	public bool SunShafts = true;
	public bool TerrainPixelError = true;
	public bool HeightmapMaximumLOD = true;
	public bool ContrastStretchEffect = true;
	public bool ColorCorrectionCurves = true;	
	public bool DetailDistance2 = true;
	public bool AntiAliazing = true;
	
	public bool switchOffHighEndItems = true;
	
	bool UsePostRenderEffects=true;
	static string[] PostRenderEffectsScriptNames = {"BloomAndLensFlares","Vignetting","ColorCorrectionCurves","SunShafts","ContrastStretchEffect"};
		
	/// <summary>
	/// Stage being tuned; previousOptimization holds the stage before the last move, so PassThrough
	/// can keep going in the same direction.
	/// </summary>
	[System.NonSerialized]
	public enumCurrentOptimization currentOptimization;
	[System.NonSerialized]
	public enumCurrentOptimization previousOptimization;
	
	bool useDetailDensity;
	bool useShadows;	
	/// <summary>
	/// Strength of the last shadow-casting light as found in Start; the Shadows stage raises
	/// strengths back up to this value.
	/// </summary>
	float shadowStrenght;	
	bool useDetailDistance1;
	/// <summary>
	/// Floor for the terrain detail distance in DetailDistance1, and the distance Start applies
	/// when starting from the lowest values.
	/// </summary>
	float minimumDetailDistance=40;
	/// <summary>
	/// Fog density captured in Start; the Fog stage raises density back up to it.
	/// </summary>
	float fogDensity;
	bool useFog;	
	bool useBloomAndLensFlares;
	/// <summary>
	/// Bloom intensity captured in Start, used as the ceiling when bloom is raised again.
	/// </summary>
	float bloomIntensity;
	BloomAndLensFlares BloomAndLensFlaresScript;	  
	bool useVignetting;
	float vignettingIntensity;
	Vignetting VignettingScript;
	bool useSunShafts;
	float sunShaftsIntensity;
	SunShafts SunShaftsScript;	
	bool useTerrainPixelError;
	bool useHeightmapMaximumLOD;
	bool useContrastStretchEffect;
	ContrastStretchEffect ContrastStretchEffectScript;
	bool useColorCorrectionCurves;
	ColorCorrectionCurves ColorCorrectionCurvesScript;
	bool useDetailDistance2;	
	bool useAntiAliazing;
	
	/// <summary>
	/// Terrain detail distance as found in Start; DetailDistance1 works below half of it and
	/// DetailDistance2 between half and full.
	/// </summary>
	float detailDistance;
	
	/// <summary>
	/// Samples left before DetailDensity averages them; static fields are initialised before any
	/// instance exists, so this starts at 10.
	/// </summary>
	int detailDensityCounter = detailDensityCount;
	
	static int detailDensityCount = 10;
	
	int detailDensityTotalFPS;
	
	/// <summary>
	/// Count of all enum names including Done, shown as the total in the stage message.
	/// </summary>
	int optimizationCount;
	
	bool SwitchedOffPostRenderEffects;
		
	GameObject HighEnd;		
	GameObject LowEnd;

	public static GameObject ThisGameObject;
	
	/// <summary>
	/// Lights that had shadows enabled at Start, kept so the Shadows stage can bring them back
	/// after Start switches them off.
	/// </summary>
	List<Light> ShadowCastingLights = new List<Light>();
		
	static Optimization instance;
		
	/// <summary>
	/// Declaration order is the stage order, because Optimize moves with ++ and --. No block
	/// handles Done, so once there the loop keeps sampling but changes nothing.
	/// </summary>
	public enum enumCurrentOptimization 
	{
		DetailDensity,
		Shadows,
		DetailDistance1,
		Fog,	
		BloomAndLensFlares,		
		Vignetting,	
		SunShafts,		
		TerrainPixelError,
		HeightmapMaximumLOD,
		ContrastStretchEffect,
		ColorCorrectionCurves,						
		DetailDistance2,			
		Done		
	};	
		
	/// <summary>
	/// Lazily fetches the component from ThisGameObject, which Start assigns, and caches it.
	/// </summary>
	public static Optimization Instance
	{
		
	    get
	    {
		        
		    if(instance == null)
			{
		            
				instance = (Optimization)ThisGameObject.GetComponent(typeof(Optimization));
			
			}
			
		
		    return instance;		
		
		}
		
	}
	void OnDestroy ()
	{
		// The event is reached through the type name, so it is static; unsubscribing stops it from
		// calling into this destroyed component.
		FPSCounter.GetOptimizationMessage -= GetOptimizationMessage;	
	}	
	void  Start ()
	{
		
		ThisGameObject = gameObject;
		
		startFromLowestValues = shouldStartFromLowestValues;
		
		QualitySettings.shadowDistance = 30;
			
		FPSCounter.GetOptimizationMessage += GetOptimizationMessage;
		// Counts 13 names including Done, giving messages such as "Fog 3 of 13".
		optimizationCount = System.Enum.GetNames(typeof(enumCurrentOptimization)).Length;
		
		// Read before the start-from-lowest overwrite, so the original distance survives as the
		// upper limit.
		detailDistance = Terrain.activeTerrain.detailObjectDistance;
		
		//Set lowest seetings
	
		if(startFromLowestValues)
		{		
			Terrain.activeTerrain.detailObjectDistance = minimumDetailDistance;
		}
		
		// Terrain shadows stay off; the Shadows stage only adjusts lights.
		Terrain.activeTerrain.castShadows = false;
		
		// The coroutine's first statement is a 0.5 s wait, so the rest of Start finishes setting
		// fields before any stage runs.
		StartCoroutine(Optimize());

		if(DetailDensity)
		{
			useDetailDensity = true;
			
			
		}	
		
		// Collected before the loop below turns shadows off; after that these lights could no
		// longer be recognised as shadow casters.
		Light[] LightObjects =  FindObjectsOfType(typeof(Light)) as Light[];
	
		foreach(Light CurLight in LightObjects)
		{	
			if(CurLight.shadows != LightShadows.None)
			{
				ShadowCastingLights.Add(CurLight);
			}
		}				
		
		if(Shadows)
		{
			useShadows = true;	
		}
		
		foreach(Light CurLight in ShadowCastingLights)
		{	
			if(CurLight.shadows != LightShadows.None)
			{
				shadowStrenght = CurLight.shadowStrength;
						
				
				if(startFromLowestValues)
				{
					CurLight.shadowStrength = 0.0f;										
					CurLight.shadows = LightShadows.None;			
				}
			}
		}				
		

		
	
		if(DetailDistance1)
		{
			useDetailDistance1 = true;
		}
			
			
		// Read before zeroing, like the other captured ceilings.
		fogDensity = RenderSettings.fogDensity;
		
		if(startFromLowestValues)
		{
			RenderSettings.fogDensity = 0.0f;							
		}
		
		if(Fog)
		{
			// The Fog stage is used only if the scene had fog switched on at start.
			if(RenderSettings.fog == true)
			{
				useFog = true;
			}
		}
		
		if(BloomAndLensFlares)
		{
			useBloomAndLensFlares = true;	
		}
		
		BloomAndLensFlaresScript = (BloomAndLensFlares)Camera.main.GetComponent(typeof(BloomAndLensFlares));
		
		// A missing effect on the main camera clears its use* flag, so that stage only passes
		// through and never touches the absent script.
		if(BloomAndLensFlaresScript != null)
		{
			bloomIntensity = BloomAndLensFlaresScript.bloomIntensity;
			
			
			if(startFromLowestValues)
			{
				BloomAndLensFlaresScript.bloomIntensity = 0.0f;
			}
			
		}
		else
		{
			useBloomAndLensFlares = false;
		}

		
		if(Vignetting)
		{
			useVignetting = true;	
		}

		VignettingScript = (Vignetting)Camera.main.GetComponent(typeof(Vignetting));
		
		
		if(VignettingScript != null)
		{

			vignettingIntensity = VignettingScript.intensity;
			
			if(startFromLowestValues)
			{
			   	VignettingScript.intensity = 0.0f;
			}
			
		}
		else
		{
			useVignetting = false;
		}
		
		if(SunShafts)
		{
			useSunShafts = true;	
		}
		
		SunShaftsScript = (SunShafts)Camera.main.GetComponent(typeof(SunShafts));
		
		
		if(SunShaftsScript != null)
		{
			useSunShafts = SunShafts; 
			
			sunShaftsIntensity = SunShaftsScript.sunShaftIntensity;
			
		  	if(startFromLowestValues)
			{
		   		SunShaftsScript.sunShaftIntensity = 0.0f;
			}
			
		}
		else
		{
			useSunShafts = false;
		}
		
			
		if(TerrainPixelError)
		{
			useTerrainPixelError = true;	
		}
		
		if(HeightmapMaximumLOD)
		{
			useHeightmapMaximumLOD = true;	
		}
		
		if(ContrastStretchEffect)
		{
			useContrastStretchEffect = true;	
		}
		
		ContrastStretchEffectScript = (ContrastStretchEffect)Camera.main.GetComponent(typeof(ContrastStretchEffect));
		
		if(ContrastStretchEffectScript != null)
		{
		}
		else
		{
			useContrastStretchEffect = false;
		}
		
		
		if(ColorCorrectionCurves)
		{
			useColorCorrectionCurves = true;
		}
		
		ColorCorrectionCurvesScript = (ColorCorrectionCurves)Camera.main.GetComponent(typeof(ColorCorrectionCurves));
		
		if(ColorCorrectionCurvesScript != null)
		{
		}
		else
		{
			useColorCorrectionCurves = false;
		}
		
		if(DetailDistance2)
		{
			useDetailDistance2 = true;	
		}
		
			
		if(AntiAliazing)
		{
			useAntiAliazing = true;	
		}
		
		
	    //Get post render effects		
		SetupPostRenderEffects();
		
	    // HighEnd is hidden when starting low; the DetailDensity stage shows it again once the
	    // average frame rate passes highEndFPS.
	    HighEnd = GameObject.Find("HighEnd");
		
		if(HighEnd != null && startFromLowestValues && switchOffHighEndItems)
		{
			HighEnd.SetActive(false);	
		}		
			
			
		LowEnd = GameObject.Find("LowEnd");
		
		// Coarsest heightmap error, the value the TerrainPixelError stage works down from when
		// raising quality.
		Terrain.activeTerrain.heightmapPixelError = 50;
			
		if(startFromLowestValues)
		{
				Terrain.activeTerrain.castShadows = false;
				Terrain.activeTerrain.heightmapMaximumLOD = 1;	
			
			if(GameBehaviour.Instance.gameName == GameBehaviour.enumGameName.Skribble)
			{
				Camera.main.farClipPlane = 300.0f;
			}
		}
		
		
	}
	
	void Awake()
	{
		
		// Reported in megabytes: below 800 textures load at half resolution, and below 350 the
		// second check overrides this with quarter resolution.
		int SystemMemorySize = SystemInfo.systemMemorySize;
		
		Debug.Log("Total Memory For This Device:"+SystemMemorySize);
		
		// The status is read before the lines below update it. A stored
		// SecondMemoryWarningReceived becomes SecondMemoryWarningAdressed during this launch, so
		// it halves textures only from the next launch, unless memory size already does.
		if(SystemMemorySize < 800 || PlayerPrefs.GetString("MemoryWarningStatus") == "SecondMemoryWarningAdressed")
		{
			Debug.Log("Use half size textures to reduce memory warnings/crashes");
			QualitySettings.masterTextureLimit = 1;
			
		}
		
		if(SystemMemorySize < 350)
		{
			Debug.Log("Use quarter size textures to prevent memory warnings/crashes");
			QualitySettings.masterTextureLimit = 2;
			
		}
		
		
		// Each Received status stored in PlayerPrefs is marked Adressed once the game has started
		// with it.
		if(PlayerPrefs.GetString("MemoryWarningStatus") == "FirstMemoryWarningReceived"){ PlayerPrefs.SetString("MemoryWarningStatus","FirstMemoryWarningAdressed");}
		
		if(PlayerPrefs.GetString("MemoryWarningStatus") == "SecondMemoryWarningReceived"){ PlayerPrefs.SetString("MemoryWarningStatus","SecondMemoryWarningAdressed");}
			
		
	}
	
	
	/// <summary>
	/// Argument unused; writes text such as " Optimization: Fog 3 of 13" into FPSCounter's static
	/// field.
	/// </summary>
	void GetOptimizationMessage(string nothing)
	{		
		FPSCounter.optimizationMessage = " Optimization: " +currentOptimization.ToString()+" "+(int)currentOptimization+" of "+optimizationCount; 
	}
	
	/// <summary>
	/// Clears the list first, so repeated calls never add the same component twice. Type.ToString()
	/// gives the namespace-qualified name, so only types declared outside any namespace match these
	/// plain names.
	/// </summary>
	public static void SetupPostRenderEffects()
	{
		
		PostRenderEffects.Clear();
		
		foreach (Component item in Camera.main.GetComponents(typeof(Component)))
			{
            foreach (string Name in PostRenderEffectsScriptNames)
			{
				    if((item != null) && (item.GetType().ToString() == Name))
					{
						PostRenderEffects.Add((Behaviour)item);
					}
				
			}
			
		}
		
		//Start with lowest settings
		if(startFromLowestValues)
		{
		  SwitchOffPostRenderEffects();
		}
		
	}
		
	/// <summary>
	/// Only toggles enabled on every registered effect; intensities are left as they are.
	/// </summary>
	public static void SwitchOffPostRenderEffects()
	{
	
		foreach(Behaviour PostRenderEffect in PostRenderEffects)
		{
			
			PostRenderEffect.enabled = false;
				
		}
	}
	
	public static void SwitchOnPostRenderEffects()
	{
	
		foreach(Behaviour PostRenderEffect in PostRenderEffects)
		{			
			PostRenderEffect.enabled = true;
		}
	
	}
		
	/// <summary>
	/// Used when a stage has nothing to adjust, and keeps the ladder moving the way it last moved.
	/// Moving forward from DetailDensity to Shadows with no shadow lights, previous 0 &lt; current
	/// 1, so it goes on to DetailDistance1. Coming back from DetailDistance1, it goes on to
	/// DetailDensity. Equal values also step backward.
	/// </summary>
	void PassThrough()
	{
		if(previousOptimization < currentOptimization)
		{
			previousOptimization = currentOptimization;
			currentOptimization++;
		}
		else
		{
			previousOptimization = currentOptimization;
			currentOptimization--;
		}	
	}
	 
	/// <summary>
	/// The stage blocks are checked in enum order within one pass. A forward move can therefore
	/// cross several stages in a single iteration, while a backward move takes effect only on the
	/// next iteration.
	/// </summary>
	IEnumerator Optimize ()
	{
		
		yield return new WaitForSeconds (0.5f);	
		while (true)
		{								
			int FramesPerSec = FPSCounter.FramesPerSec;
			
			// A zero reading is treated as 10 fps, which avoids dividing by zero below and gives a
			// 0.9 s wait.
			if(FramesPerSec == 0)
			{
				FramesPerSec = 10;	
			}
			
				// Works out to 9 / FPS seconds: 18 fps gives 0.5 s, 36 fps gives 0.25 s and 9 fps
				// gives 1 s, so faster frame rates mean more frequent adjustments.
				float waitTime = ((1.0f / ((float)FramesPerSec / 18.0f)) * 0.5f );
			
			yield return new WaitForSeconds (waitTime);
			
			
			
			if(UsePostRenderEffects == false){yield break;}
					
		
		// Collects 10 samples, averages them once to choose a density band, then advances on the
		// following pass.
		if(currentOptimization == enumCurrentOptimization.DetailDensity)
		{	
			//Count for a couple of frames first
			if(useDetailDensity)
			{
				detailDensityCounter--;
				detailDensityTotalFPS = detailDensityTotalFPS + FramesPerSec;
				
				// Integer average: samples summing to 245 give 24, which falls in the 20–30 band
				// and sets density 0.4. Averages of exactly 15, 20, 30, 40 or 50 match no band and
				// leave density unchanged.
				if(detailDensityCounter == 0)
				{	
					FramesPerSec = detailDensityTotalFPS / detailDensityCount;	
					detailDensityTotalFPS = 0;
					
					if (FramesPerSec < 10 && LowEnd != null)
					{
						LowEnd.SetActive(false);	
					}
					
					if((FramesPerSec < 15) && 
						(Terrain.activeTerrain.detailObjectDensity != 0))
					{             
						Terrain.activeTerrain.detailObjectDensity = 0;
					}
					
					if((FramesPerSec < 20 && FramesPerSec > 15) && 
						(Terrain.activeTerrain.detailObjectDensity != 0.1f))
					{             
						Terrain.activeTerrain.detailObjectDensity = 0.1f;
					}
					
					if((FramesPerSec < 30 && FramesPerSec > 20) && 
						(Terrain.activeTerrain.detailObjectDensity != 0.4f))
					{             
						Terrain.activeTerrain.detailObjectDensity = 0.4f;
					}
					
					if((FramesPerSec < 40 && FramesPerSec > 30) && 
						(Terrain.activeTerrain.detailObjectDensity != 0.6f) )
					{             
						Terrain.activeTerrain.detailObjectDensity = 0.6f;
					}
					
					if((FramesPerSec < 50 && FramesPerSec > 40) && 
						(Terrain.activeTerrain.detailObjectDensity != 0.8f))
					{              
						Terrain.activeTerrain.detailObjectDensity = 0.8f;
					}
					
					if((FramesPerSec > 50) && 
						(Terrain.activeTerrain.detailObjectDensity != 1.0f))
					{             
						Terrain.activeTerrain.detailObjectDensity = 1.0f;
					}
					
					// Average needed to show HighEnd: 36 by default and on iPhone, 28 on Android.
					int highEndFPS = 36;
					
					if(Application.platform == RuntimePlatform.IPhonePlayer)
					{
						highEndFPS = 36;	
					}
					if( Application.platform == RuntimePlatform.Android )
					{
						highEndFPS = 28;
					}
					
					if(FramesPerSec > highEndFPS )
					{
						if(HighEnd != null && switchOffHighEndItems)
						{
							HighEnd.SetActive(true);	
						}
					}
					
				}
				
				// The counter is never reset, so it stays negative and every later return to this
				// stage advances immediately.
				if(detailDensityCounter < 0)
				{	
						previousOptimization = currentOptimization;
						currentOptimization++;
				}						
			}
			else
			{
				previousOptimization = currentOptimization;
				currentOptimization++;
			}
		}
			
		
			
		// Below 24 fps every light's strength drops by 0.1, and a light already at zero has its
		// shadows switched off. Above 26 fps strengths rise by 0.05 with hard shadows until a
		// light exceeds the captured strength, which advances the stage. Between 24 and 26 nothing
		// changes, and this stage never steps back by itself.
		if(currentOptimization == enumCurrentOptimization.Shadows)
		{			
			if(useShadows)
			{
					
				if(ShadowCastingLights.Count > 0)
				{	
					
					if(FramesPerSec < 24)
					{
						
						foreach(Light CurLight in ShadowCastingLights)
						{
							if(CurLight.shadowStrength > 0.0f)
							{
								CurLight.shadowStrength = CurLight.shadowStrength - 0.1f;														
							}
							else
							{
								CurLight.shadows = LightShadows.None;
							}
						}
						
					}
					
					if(FramesPerSec > 26 )
					{
						
						foreach(Light CurLight in ShadowCastingLights)
						{
							if(CurLight.shadowStrength <= shadowStrenght)
							{
								CurLight.shadowStrength = CurLight.shadowStrength + 0.05f;
								CurLight.shadows = LightShadows.Hard;
							}
							else
							{							
								previousOptimization = currentOptimization;
								currentOptimization++;
								break;
							}
						}
					}
					
				}
				else
				{
					PassThrough();
				}			
				
			}
			else
			{
				PassThrough();	
			}
			
		}		

		
		// Below 30 fps the distance drops by 50, is clamped at 40 and the stage steps back. Above
		// 50 fps it grows by 20 until it reaches half the original, then advances. With an
		// original of 200: 40, 60, 80, 100, then advance.
		if(currentOptimization == enumCurrentOptimization.DetailDistance1)
		{	
				
			
			if(useDetailDistance1)
			{
					
				if(FramesPerSec < 30)
				{
				  
					
					if(Terrain.activeTerrain.detailObjectDistance > minimumDetailDistance)
					{
						Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance - 50;
						
						if(Terrain.activeTerrain.detailObjectDistance <= minimumDetailDistance)
						{
							Terrain.activeTerrain.detailObjectDistance = minimumDetailDistance;
							previousOptimization = currentOptimization;
					 		currentOptimization--;
						}
			
					}
				
				}
				
				if(FramesPerSec > 50)
				{
					
					if(Terrain.activeTerrain.detailObjectDistance < detailDistance / 2)
					{								
						Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance + 20;						
					}
					else
					{			
					 	previousOptimization = currentOptimization;
					 	currentOptimization++;
					}			
				
				
				}
				
			}
			else
			{
				PassThrough();
			}
		}			
		
		
	
			// Below 30 fps density falls by 0.001 per pass; at zero, fog is switched off and the
			// stage steps back. Above 50 fps fog is switched on and density rises by 0.0005 per
			// pass up to the captured value.
			if(currentOptimization == enumCurrentOptimization.Fog)
			{
				if(useFog)
				{					
					if(FramesPerSec < 30)
					{
						
						if(RenderSettings.fogDensity > 0.0f)
						{
							RenderSettings.fogDensity = RenderSettings.fogDensity  - 0.001f;
						}
						else
						{
							previousOptimization = currentOptimization;
							currentOptimization--;
							
							RenderSettings.fog = false;
						}
						
					}
					
					if(FramesPerSec > 50)
					{		
						
						RenderSettings.fog = true;
						
						if(RenderSettings.fogDensity < fogDensity)
						{
							RenderSettings.fogDensity = RenderSettings.fogDensity + 0.0005f;
						}
						else
						{
							previousOptimization = currentOptimization;
							currentOptimization++;
						}
						
						
					}				
				}
				else
				{
					PassThrough();
				}
			}

			// Bloom falls by 0.1 and rises by 0.05, so lowering reaches the bottom twice as fast
			// as raising climbs back. The script is disabled at zero and re-enabled while rising.
			if(currentOptimization == enumCurrentOptimization.BloomAndLensFlares)
			{
				
				
				if(useBloomAndLensFlares)
				{
					if(UsePostRenderEffects)	
					{
					
							if(FramesPerSec < 30)
							{
								if(BloomAndLensFlaresScript.bloomIntensity > 0.0f)
								{
									BloomAndLensFlaresScript.bloomIntensity = BloomAndLensFlaresScript.bloomIntensity - 0.1f;
								}
								else
								{
									BloomAndLensFlaresScript.enabled = false;
									previousOptimization = currentOptimization;
									currentOptimization--;
								}
							}
							
							if(FramesPerSec > 50)
							{						
			
								if(BloomAndLensFlaresScript.bloomIntensity < bloomIntensity)
								{						
									BloomAndLensFlaresScript.bloomIntensity = BloomAndLensFlaresScript.bloomIntensity + 0.05f;
									BloomAndLensFlaresScript.enabled = true;
								}
								else
								{
									previousOptimization = currentOptimization;
									currentOptimization++;
								}				
				
							}
					}
					else
					{
						PassThrough();
					}
					
				}
				else 
				{
					PassThrough();
				}
			}
			
			
			// Same pattern as bloom with steps of 0.5 down and 0.2 up.
			if(currentOptimization == enumCurrentOptimization.Vignetting)
			{
				
				
				if(useVignetting)
				{
					if(UsePostRenderEffects)	
					{
					
							if(FramesPerSec < 30)
							{
								if(VignettingScript.intensity > 0.0f)
								{						
									VignettingScript.intensity = VignettingScript.intensity - 0.5f;
								}
								else
								{							
									VignettingScript.enabled = false;
									previousOptimization = currentOptimization;
									currentOptimization--;
								}
							}
							
							if(FramesPerSec > 50)
							{						
			
								if(VignettingScript.intensity < vignettingIntensity)
								{						
									VignettingScript.intensity = VignettingScript.intensity + 0.2f;
									VignettingScript.enabled = true;
								}
								else
								{						
									previousOptimization = currentOptimization;
									currentOptimization++;
								}				
				
							}
					}
					else
					{
						PassThrough();
					}
				}
				else 
				{
					PassThrough();
				}
				
			}
			
			
			// Same pattern with steps of 0.2 down and 0.1 up.
			if(currentOptimization == enumCurrentOptimization.SunShafts)
			{
				
				
				if(useSunShafts)
				{
					if(UsePostRenderEffects)	
					{		
						if(FramesPerSec < 30)
						{
							if(SunShaftsScript.sunShaftIntensity > 0.0f)
							{								
								SunShaftsScript.sunShaftIntensity = SunShaftsScript.sunShaftIntensity - 0.2f;
								
							}							
							else
							{					
						
								SunShaftsScript.enabled = false;
								
								previousOptimization = currentOptimization;
								currentOptimization--;							}
							}
							
							if(FramesPerSec > 50)
							{						
			
								if(SunShaftsScript.sunShaftIntensity < sunShaftsIntensity)
								{						
									SunShaftsScript.sunShaftIntensity= SunShaftsScript.sunShaftIntensity + 0.1f;
									SunShaftsScript.enabled = true;
								}
								else
								{						
									previousOptimization = currentOptimization;
									currentOptimization++;
								}				
				
							}
					}
					else
					{
						PassThrough();
					}
					
				}
				else 
				{
					PassThrough();
				}
				
			}
			
			// A larger pixel error means coarser terrain. Low frame rates raise it by 10, up to
			// 50, then step back. High rates lower it by 5 down to 5, then advance. From Start's
			// 50: 45, 40, … 5, then advance.
			if(currentOptimization == enumCurrentOptimization.TerrainPixelError)
			{
				
				if(useTerrainPixelError)
				{
					if(FramesPerSec < 30)
					{
						
						if(Terrain.activeTerrain.heightmapPixelError < 50)
						{
							Terrain.activeTerrain.heightmapPixelError = Terrain.activeTerrain.heightmapPixelError + 10;							
						}
						else
						{
							previousOptimization = currentOptimization;
							currentOptimization--;
						}
						
					}
					
					if(FramesPerSec > 50)
					{		
						
						if(Terrain.activeTerrain.heightmapPixelError > 5)
						{
							Terrain.activeTerrain.heightmapPixelError = Terrain.activeTerrain.heightmapPixelError - 5;
						}
						else
						{
							Terrain.activeTerrain.heightmapPixelError = 5;
							previousOptimization = currentOptimization;
							currentOptimization++;
						}
						
												
					}
					
				}
				else
				{
					PassThrough();
				}
				
			}
			
			
			// One change per visit: below 30 fps it sets 1 (coarser) and steps back; above 50 fps
			// it sets 0 and advances.
			if(currentOptimization == enumCurrentOptimization.HeightmapMaximumLOD)
			{
				
				if(useHeightmapMaximumLOD)
				{
					if(FramesPerSec < 30)
					{
						Terrain.activeTerrain.heightmapMaximumLOD = 1;						
						previousOptimization = currentOptimization;
						currentOptimization--;
					}
					
					if(FramesPerSec > 50)
					{				
						Terrain.activeTerrain.heightmapMaximumLOD = 0;
						previousOptimization = currentOptimization;
						currentOptimization++;
					}
					
				}
				else
				{
					PassThrough();
				}
				
			}
			
			// This stage and ColorCorrectionCurves only toggle their component, and move the stage
			// in the same pass.
			if(currentOptimization == enumCurrentOptimization.ContrastStretchEffect)
			{
				
				
				if(useContrastStretchEffect)
				{
					if(UsePostRenderEffects)	
					{
							if(FramesPerSec < 30)
							{								
									ContrastStretchEffectScript.enabled = false;
									previousOptimization = currentOptimization;
									currentOptimization--;
							}
							
							if(FramesPerSec > 50)
							{						
									ContrastStretchEffectScript.enabled = true;
									previousOptimization = currentOptimization;
									currentOptimization++;
							}
							
							
					}
					else
					{
						PassThrough();
					}
				}
				else
				{
					PassThrough();
				}
				
			}
	
			if(currentOptimization == enumCurrentOptimization.ColorCorrectionCurves)
			{
				
				
				if(useColorCorrectionCurves)
				{
					if(UsePostRenderEffects)	
					{
					
					
						if(FramesPerSec < 30)
						{
						
							ColorCorrectionCurvesScript.enabled = false;
							previousOptimization = currentOptimization;
							currentOptimization--;
												
						}
							
						if(FramesPerSec > 50)
						{						
				
							ColorCorrectionCurvesScript.enabled = true;
							previousOptimization = currentOptimization;
							currentOptimization++;							
							
						}
							
							
					}
					else
					{
								
								
						PassThrough();
					}
				}
				else
				{
					PassThrough();
				}
				
			}
			
			
			
			
			// Works between half and full of the original distance. With an original of 200 and
			// low fps: 200, 150, then 100 reaches half and the stage steps back to
			// ColorCorrectionCurves. Reaching full distance advances to Done.
			if (currentOptimization == enumCurrentOptimization.DetailDistance2)
			{				
			 
				if (useDetailDistance2)
				{
					
					if(FramesPerSec < 30)
					{
					  
						if(Terrain.activeTerrain.detailObjectDistance > detailDistance / 2)
						{
							Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance - 50;
							
							if(Terrain.activeTerrain.detailObjectDistance <= detailDistance / 2)
							{
								previousOptimization = currentOptimization;
								currentOptimization--;
							}
				
						}
					
					}
					
					if(FramesPerSec > 50)
					{
						
					   if(Terrain.activeTerrain.detailObjectDistance < detailDistance)
						{
							Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance + 20;
						}
						else
						{				
						 	previousOptimization = currentOptimization;
						 	currentOptimization++;
						}			
					
					
					}
					
				}
				else
				{
					PassThrough();
				}
			}	
			
			
		
		}
		
	}
}
