/*
 * Puts downloaded campaign images onto in-scene billboard materials and makes those billboards
 * tappable to open a URL. Start reads the campaigns from the settings. DownloadNextAdvertisement
 * and DownloadTexture then fetch one image at a time into persistent storage and retry after a
 * delay when a download fails. SetupCampaign is first started by the download chain and later on
 * each level load. It picks the active campaign for the level whose position matches
 * campaignNumber, loads that campaign's images into materials named AdvertisingItem plus a number,
 * and reschedules itself after the cycle time. NumberofCampaignsRunning lets only the newest run
 * keep cycling.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class CustomBillboardAdvertising : MonoBehaviour {
	
	List<AdvertisingCampaign> advertisingCampaigns = new List<AdvertisingCampaign>();
	List<AdvertisingCampaign> advertisingCampaignsForThisLevel = new List<AdvertisingCampaign>();
	
	AdvertisingCampaign activeAdvertisingCampaign;
	/// <summary>
	/// This is the 1-based position, among the campaigns active for the loaded level, of the
	/// campaign to show. It is 0 until either the download chain or a level load sets it.
	/// </summary>
	int campaignNumber;
	/// <summary>
	/// Incremented each time a level load starts SetupCampaign and decremented when a run ends
	/// without restarting. A run restarts itself only while the value is 1.
	/// </summary>
	int NumberofCampaignsRunning = 0;
	/// <summary>
	/// Set by the last SetupCampaign pass. OnLevelWasLoaded uses it to wrap campaignNumber.
	/// </summary>
	int activeCampaigns = 0;
	public GameObject visualTapBillboard;
	List<GameObject> visualTapBillboards = new List<GameObject>();
	bool CustomAdvertisingActive;
	
	/// <summary>
	/// Assigned in Start, so Instance reads a null reference if it is used before Start runs.
	/// </summary>
	public static GameObject ThisGameObject;
	
	private static CustomBillboardAdvertising instance;
	public static CustomBillboardAdvertising Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ThisGameObject.GetComponent<CustomBillboardAdvertising>();
			}
			return instance;
		}
	}
	
	IEnumerator Start()
	{
		ThisGameObject = gameObject;
		
		// Any value other than exactly "yes" leaves campaigns unloaded, and level loads then skip
		// SetupCampaign.
		if (GameEngine.GetSettingBlock("Custom Advertising Active") == "yes")
		{
			CustomAdvertisingActive = true;
			
			string advertisingCampaignsBlock = GameEngine.GetSettingBlock("Advertising Campaigns");
			
			// Each line must be a complete campaign, because an empty line makes CreateCampaign
			// throw and ends Start.
			string[] advertisingCampaignsArray = advertisingCampaignsBlock.Split('\n');
			foreach (string advertisingCampaignString in advertisingCampaignsArray)
			{
				advertisingCampaigns.Add(AdvertisingCampaign.CreateCampaign(advertisingCampaignString));
			}
			// Passing true starts the download chain at once instead of after the retry delay.
			DownloadNextAdvertisement(true);
		}
		yield return true;
	}
	
	void OnLevelWasLoaded()
	{
		//Won't work on EmptyScene
		if (Application.loadedLevelName == "EmptyScene") return;
		
		// With 3 active campaigns, position 3 wraps to 1. Before any count exists, the position
		// saved for this level name is resumed, and it defaults to 1.
		if (activeCampaigns > 0)
		{
			campaignNumber += 1;
			if (campaignNumber > activeCampaigns) campaignNumber = 1;	
		} else {
			int remCampaignNumber =  PlayerPrefs.GetInt("campaignNumber" + Application.loadedLevelName);
			if (remCampaignNumber != 0)
			{
				campaignNumber = remCampaignNumber;
			} else {
				campaignNumber = 1;
			}
		}
		
		NumberofCampaignsRunning += 1;
		
		// A mask of -1 sets every bit, so the main camera renders all layers.
		Camera.main.cullingMask = -1;
		UICamera UIcam = Camera.main.gameObject.GetComponent<UICamera>();
		if (UIcam == null){
			UIcam = Camera.main.gameObject.AddComponent<UICamera>();
			UIcam.eventType = UICamera.EventType.World_3D;
			//This is needed for events to work
			UIcam.eventReceiverMask = 1 << LayerMask.NameToLayer("GUI");
		}
		
		// The camera setup above runs even when custom advertising is off.
		if (CustomAdvertisingActive)
		{
			StartCoroutine(SetupCampaign());
		}
	}
	
	/// <summary>
	/// Runs over many frames, and each yield return true waits one frame.
	/// </summary>
	private IEnumerator SetupCampaign()
	{
		bool showVisualTap = true;
		 Renderer[] allRenderersInScene = FindObjectsOfType(typeof(Renderer)) as Renderer[];
		List<Material> advertisingMaterials = new List<Material>();
		List<Material> allAdvertisingMaterials = new List<Material>();
		
		//If any of the Materials have an instance in the name - remove it as its giving us trouble
		foreach (Renderer renderer in allRenderersInScene)
		{
			if (renderer == null) continue;
			for (int i = 0; i < renderer.materials.Length;i++)
			{
				Material material = renderer.materials[i];
				if (material == null) continue;
				if (material.name.Contains(" (Instance)")) material.name = material.name.Substring(0,material.name.IndexOf(" (Instance"));
			}
		}
		
		// Collects every AdvertisingItem material but keeps only one per name in
		// advertisingMaterials. A renderer holding a different material with an already-kept name
		// is switched to the kept one, so one texture assignment reaches it.
		foreach (Renderer renderer in allRenderersInScene)
		{
			if (renderer == null) continue;
			for (int i = 0; i < renderer.materials.Length;i++)
			{
				Material material = renderer.materials[i];
				if (material == null) continue;
				if (material.name.Contains("AdvertisingItem"))
				{
					allAdvertisingMaterials.Add(material);
					if (!advertisingMaterials.Contains(material))
					{
						bool alreadyAdded = false;
						foreach(Material advertisingMaterial in advertisingMaterials)
						{
							if (advertisingMaterial == null){
							}
							else if (advertisingMaterial.name == material.name)
							{
								alreadyAdded =true;
								Material[] materials = renderer.materials;
								materials[i] = advertisingMaterial;
								renderer.materials = materials;
							}
						}
						if (!alreadyAdded) 
						{
							advertisingMaterials.Add(material);
						}
					}
				}
			}
		}

		
		yield return true;

		// Recounts from zero as it walks the campaigns. The campaign whose running count equals
		// campaignNumber is shown, so campaignNumber 2 picks the second active campaign listed for
		// this level.
		activeCampaigns = 0;
		foreach (AdvertisingCampaign aCampaign in advertisingCampaigns)
		{
			if (aCampaign.levels.Contains(Application.loadedLevelName))
			{
				if (aCampaign.IsActive())
				{
					activeCampaigns += 1;
					
					if (campaignNumber == activeCampaigns)
					{
						// Saved per level so a later visit can resume here while activeCampaigns
						// is still 0.
						PlayerPrefs.SetInt("campaignNumber" + Application.loadedLevelName, campaignNumber);
						
						foreach(int item in aCampaign.items)
						{
							// Any item of the chosen campaign cancels the fallback URL and the
							// prefab replacement below.
							showVisualTap = false;

							activeAdvertisingCampaign = aCampaign;
							
							foreach(Material material in advertisingMaterials)
							{
								if (material.name == "AdvertisingItem" + item)
								{
									// This path must match fileNameToSaveAs in
									// DownloadNextAdvertisement, which is where DownloadTexture
									// saved the file.
									string newTexturePath = "file://" + Application.persistentDataPath + "/Advertising/" + aCampaign.campaignName + "/AdvertisingItem" + item + ".jpg";

									WWW www = new WWW(newTexturePath);
									www.threadPriority = ThreadPriority.Low;
									yield return www;
									
									if (www.error != null) 
									{
										Debug.Log("Error while loading texture:" + www.error);
										www.Dispose();
										// On a load error this material keeps its old texture and
										// the loop tries the next material.
										continue;
									}
									material.mainTexture = www.texture;
									www.Dispose();
									// Also copies the texture to every collected material that has
									// the same name.
									foreach (Material sceneMaterial in allAdvertisingMaterials)
									{
										if (sceneMaterial.name == material.name)
										{
											sceneMaterial.mainTexture = material.mainTexture;
											yield return true;
										}
									}

									// Waits 19 frames after each loaded image, then breaks out to
									// the campaign's next item.
									for (int i=1;i<20;i++)
									{
										yield return true;
									}
									break;
								}
								yield return true;
							}
						}
						
					}
				}
			}
			yield return true;
		}
		
		//Check the settings to determine whether VisualTap billboards should be active
		bool visualTapActive = false;
		// The prefab needs the setting to be "yes", adverts not disabled by the player, and the
		// level absent from the comma-separated cancel list.
		if (GameEngine.GetSettingBlock("VisualTap Billboards Active") == "yes")
		{
			visualTapActive = true;
		}
		//Check if the player has disabled advertising
		if (PlayerPrefs.GetInt("Disable Adverts") == 1)
		{
			visualTapActive = false;
		}
		
		string[] cancelVisualTapLevelsArray = GameEngine.GetSettingBlock("Cancel VisualTap Billboard Levels").Split(',');
		foreach (string levelToCancel in cancelVisualTapLevelsArray)
		{
			if (Application.loadedLevelName == levelToCancel)
			{
				visualTapActive = false;
			}
		}
		
		// With no campaign image shown, taps use the fallback URL through a blank campaign whose
		// name concatenates as empty text in the tap message.
		if (showVisualTap)
		{
			activeAdvertisingCampaign = new AdvertisingCampaign();
			activeAdvertisingCampaign.advertisingURL = GameEngine.GetSettingBlock("Advertising Fallback URL");
		}
		
		//Loop through the billboards in the scene
		foreach (Renderer renderer in allRenderersInScene)
		{
			if (renderer == null) continue;
			bool isAdvertising = false;
			
			if (renderer.materials != null)
			{
				foreach (Material material in renderer.materials)
				{
					if (material == null) continue;
					if (material.name.Contains("AdvertisingItem"))
					{
						isAdvertising = true;
						break;
					}
				}
				
				if (isAdvertising)
				{
					if (renderer.gameObject == null) continue;
					
					// Only EvrotorBillboard gets the prefab, and only when no campaign image was
					// shown. Every other advertising renderer becomes a button.
					if (renderer.gameObject.name == "EvrotorBillboard" 
						&& showVisualTap
						&& visualTapActive)
					{
						
						// The copy is parented to the billboard, turned 90 degrees about local Y,
						// scaled, and kept in visualTapBillboards.
						GameObject visualTapBillboardGO = (GameObject)Instantiate(visualTapBillboard, renderer.gameObject.transform.position, renderer.gameObject.transform.rotation);
						visualTapBillboardGO.transform.parent = renderer.gameObject.transform;
						visualTapBillboardGO.transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
						
						visualTapBillboardGO.transform.localScale = new Vector3(3.27081f, 3.27081f, 3.27081f);
						
						visualTapBillboards.Add(visualTapBillboardGO);
					}
					else
					{	
						//Activate these billboards for the URL
						if (renderer.gameObject.GetComponent<UIButton>() == null)
						{
							BoxCollider buttonBoxCollider = renderer.gameObject.AddComponent<BoxCollider>();
							buttonBoxCollider.isTrigger = true;
							renderer.gameObject.layer = 10;			// Set the billboards gameObject to the GUI layer
							renderer.gameObject.tag = "NoCrash";	// Set the advert not to crash into stuff
							UIButton buttonUIButton = renderer.gameObject.AddComponent<UIButton>();
						EventDelegate.Set(buttonUIButton.onClick, BillboardClicked);
						}
					}
					
					yield return true;
				}
			}
		}
		
		// Frees assets, such as replaced textures, that the material swaps left unreferenced.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		//Setup a timer for the next campaign
		if (activeCampaigns > 0)
		{
			// Advances to the next campaign for the next cycle, wrapping to 1 past
			// activeCampaigns.
			campaignNumber += 1;
			if (campaignNumber > activeCampaigns) campaignNumber = 1;
			
			int secondsTillNextCampaign = int.Parse(GameEngine.GetSettingBlock("Advertising Cycle Time"));
			// Below 45 frames per second the wait doubles, so a cycle time of 30 becomes 60
			// seconds.
			if (FPSCounter.FramesPerSec < 45)
				secondsTillNextCampaign *= 2;
			yield return new WaitForSeconds(secondsTillNextCampaign);
			
			//Only continue if we are the last level loaded
			if (NumberofCampaignsRunning == 1) 
			{
				if (!Application.loadedLevelName.Contains("Level"))
					StartCoroutine(SetupCampaign());
			}
			else NumberofCampaignsRunning -= 1;
		}
		else NumberofCampaignsRunning -= 1;
		
		yield return true;
	}
	
	public void BillboardClicked()
	{
		// Uses activeAdvertisingCampaign from the last SetupCampaign and hands OpenURL to the
		// dialog as its bool callback.
		ClientInteraction.Instance.DisplayClientMessage(activeAdvertisingCampaign.campaignName + " billboard tapped.", "Tap GO to visit the " + activeAdvertisingCampaign.campaignName + " website.", true, true, "Cancel", "GO!", OpenURL, true, false, false, true, false);
	}
	
	private void OpenURL(bool acceptPressed)
	{
		if (acceptPressed)
		{
			// Logs the URL as an analytics design event before opening it.
			GA.API.Design.NewEvent("CustomAdvertisingURLClicked:" + activeAdvertisingCampaign.advertisingURL);
			Debug.Log("Open URL:" + activeAdvertisingCampaign.advertisingURL);
			Application.OpenURL(activeAdvertisingCampaign.advertisingURL);
		}
	}

	IEnumerator DownloadNextAdvertisementAfterDelay()
	{
		yield return new WaitForSeconds(15.0f);
		DownloadNextAdvertisement(true);
	}
	
	/// <summary>
	/// Acts as DownloadTexture's completion callback. False retries after 15 seconds. True starts a
	/// download for the next item not yet recorded and returns, so only one download runs at a
	/// time.
	/// </summary>
	void DownloadNextAdvertisement(bool success)
	{
		if (!success)
		{
			StartCoroutine(DownloadNextAdvertisementAfterDelay());
			return;
		}
	
		// The server base is the Web Root setting, then App Platform, then a slash.
		string advertisingCampaignDomain = GameEngine.GetSettingBlock("Web Root") + GameEngine.GetSettingBlock("App Platform") + "/";

		foreach (AdvertisingCampaign anAdvertisingCampaign in advertisingCampaigns)
		{
			foreach (int item in anAdvertisingCampaign.items)
			{
				if (!anAdvertisingCampaign.IsDownloaded(item))
				{
					string relativeImagePath = "Advertising/" + anAdvertisingCampaign.campaignName + "/AdvertisingItem" + item + ".jpg";
					string downLoadLink = advertisingCampaignDomain = advertisingCampaignDomain + relativeImagePath;
					// Saved under persistentDataPath with the same relative path as on the server,
					// which is where SetupCampaign reads it.
					string fileNameToSaveAs = Application.persistentDataPath + "/" + relativeImagePath;
					StartCoroutine(DownloadTexture(downLoadLink, DownloadNextAdvertisement, 5.0f, fileNameToSaveAs, anAdvertisingCampaign, item));
					return;
				}
			}
			// Reached only once every item of this campaign is stored. If no SetupCampaign has
			// started yet (campaignNumber is 0), this starts the first one.
			if (campaignNumber == 0)
			{
				campaignNumber = 1;
				NumberofCampaignsRunning = 1;
				StartCoroutine(SetupCampaign());
			}
		}
		
	}
	
	private IEnumerator DownloadTexture(string downLoadLink, Action<bool> methodToCallWhenDone, float timeOut, string fileName, AdvertisingCampaign advertisingCampaign, int item)
	{
		Debug.Log("DownLoadLink:" + downLoadLink);
		// Waits frame by frame while Menu.inCriticalPhase is set, and the timeout clock starts
		// only afterwards.
		while (Menu.inCriticalPhase)
		{
			yield return true;
		}
		
		float timeOutStart = Time.time;
		Debug.Log("DownLoad Texture:" + downLoadLink);		
		
		WWW download = new WWW(downLoadLink);
		download.threadPriority = ThreadPriority.Low;
		
		// Polls once per frame. An error, or more than timeOut seconds (5 from the caller),
		// disposes the request and reports false.
		while (!download.isDone)
		{
			if (download.error != null)
			{
				Debug.Log(download.error);
				download.Dispose();
				methodToCallWhenDone(false);
				yield break;
			}
			if (Time.time - timeOutStart > timeOut)
			{
				download.Dispose();
				methodToCallWhenDone(false);
				yield break;
			}
			yield return null;
		}
		if (download.error == null)
		{
			// Creates the folder if needed and writes the bytes. It then records the item so
			// IsActive and the download chain count it.
			FileInfo file = new FileInfo(fileName); //Check if directory exists and create if it doesn't
			file.Directory.Create();
			File.WriteAllBytes(fileName, download.bytes);
			advertisingCampaign.SetDownloaded(item);
			methodToCallWhenDone(true);
		}
		else
		{
			methodToCallWhenDone(false);
			Debug.Log (download.error);
		}
		download.Dispose();
	}
}
