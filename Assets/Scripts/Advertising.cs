using UnityEngine;
#if (UNITY_IOS||UNITY_ANDROID) 
using UnityEngine.Advertisements;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;

public class Advertising : MonoBehaviour
{
		public static bool ShowingAdvert = false;
		
		public enum enumShowAdvertType
		{
				Banner,
				Interstitial,
				Video,
				BannerOrInterstitial,
				Any,
				None
		}
		
		private bool bannerShowing;
		private AdvertisingSystem currentBannerSystem;
		
		public GameObject VisualTapInterstitial;
		public VisualTAPSDKManager visualTAPSDKManager;
		private static int timesSinceVideo;
		
	    public static GameObject ThisGameObject;
		static Advertising instance;
		public static Advertising Instance {
				get {
						if (instance == null) {
								instance = ThisGameObject.GetComponent<Advertising> ();
						}
						return instance;
				}
		}
		
		private List<AdvertisingSystem> AllAdvertisingSystems= new List<AdvertisingSystem>();

	// Use this for initialization
	void Start ()
	{
		ThisGameObject = this.gameObject;
		
		string platform;
		
				platform = GameEngine.GetSettingBlock("App Platform");
				
				string AdsFromBlock = GameEngine.GetSettingBlock("Advertising Systems " + platform);
				
				
				if(AdsFromBlock=="none")
				{
						return;
				}
		
				string[] splitLines = AdsFromBlock.Split ("\n" [0]);

				foreach (string thisLine in splitLines) {
					Debug.Log ("Setting up "+thisLine);
						string[] splitCells = thisLine.Split ("," [0]);
		
						string name = splitCells [0];

						string iD = splitCells [3];
						string signiture = splitCells [4];
						string v4VCsigniture=splitCells[5];
		
						bool active = false;
						if (splitCells [1] == "yes") {
								active = true;
						}
		
						int priority = int.Parse (splitCells [2]);

						if (active && name == "ChartBoost") {
								ChartBoostAds ManagerInstance = gameObject.AddComponent<ChartBoostAds> ();

								ManagerInstance.Initialize(name,iD,signiture,priority,v4VCsigniture);
								
								AllAdvertisingSystems.Add (ManagerInstance);
						}
						
						if (active && name == "Unity Cloud") {
								UnityCloudAds ManagerInstance = gameObject.AddComponent<UnityCloudAds> ();
								ManagerInstance.Initialize(name,iD,signiture,priority,v4VCsigniture);
								AllAdvertisingSystems.Add (ManagerInstance);
						}
						
						if (active && name == "AdColony") {
								AdcolonyAds ManagerInstance = gameObject.AddComponent<AdcolonyAds> ();
								ManagerInstance.Initialize(name,iD,signiture,priority,v4VCsigniture);
								AllAdvertisingSystems.Add (ManagerInstance);
						}
						
						if (active && name == "UnityAds") {
								UnityadsAds ManagerInstance = gameObject.AddComponent<UnityadsAds> ();
								ManagerInstance.Initialize(name,iD,signiture,priority,v4VCsigniture);
								AllAdvertisingSystems.Add (ManagerInstance);
						}

						//VisualTap can activate for free if the VisualTap Billboards Active activates it. If it is set as active but VTBA is inactive then it will go in the priority list
						if( active || GameEngine.GetSettingBlock("VisualTap Billboards Active")=="yes")
						{
							if (name == "VisualTap") {
								VisualTapAds ManagerInstance = gameObject.AddComponent<VisualTapAds> ();
								ManagerInstance.Initialize(name,iD,signiture,priority,v4VCsigniture);
								if(active)
								{
								AllAdvertisingSystems.Add (ManagerInstance);
								}
							}
						}
				}
			
	}
	
	public static void ShowBanner()
	{
		if(PlayerPrefs.GetInt ("Disable Adverts")==1) {return;}
		
		AdvertisingSystem advertToShow = Instance.ChooseActiveSystem(enumShowAdvertType.Banner);
		
		if(advertToShow!=null)
		{
			Instance.currentBannerSystem = advertToShow;
			advertToShow.BannerOn();
			ShowingAdvert = true;
			Debug.Log("ShowingAdvert = true: ShowBanner");
		}
		
	}
	
	public static void HideBanner()
	{
		if(ThisGameObject!=null && Instance.currentBannerSystem!=null)
		{
			ShowingAdvert = false;
			Instance.currentBannerSystem.BannerOff();
			Instance.currentBannerSystem=null;
		}
	}
	
	void DoneShowingAdvert(bool shouldReward)
	{
	}
	
	public static bool videoAdvertAvailable()
	{
		if(!ShowingAdvert)
		{
			
		foreach(AdvertisingSystem s in Instance.AllAdvertisingSystems)
		{
			if(s.AdvertsAvailable(enumShowAdvertType.Video, true))
			{
				Debug.Log (s.name + " is available.");
				return true;
			}
			Debug.Log (s.name + " is not available.");
		}
		}
		else
		{
			Debug.Log ("An advert is already showing.");
		}
		return false;
	}
	
	
	public static void ShowVideoAdvertWithReward(System.Action<bool> methodToCallWhenDoneShowingAd)
	{
		AdvertisingSystem advertToShow = Instance.ChooseActiveSystem(enumShowAdvertType.Video);
			
		if(advertToShow!=null)
		{
			Debug.Log (advertToShow.name + " video advert should play now.");
			ShowingAdvert = true;
			Debug.Log("ShowingAdvert = true: ShowVideoAdvertWithReward");
			advertToShow.ShowWithReward (methodToCallWhenDoneShowingAd);
		}
		else
		{
			Debug.Log ("Could not find a video advert");
		}
	}
	
	public static void ShowAdvert ()
	{
		if(PlayerPrefs.GetInt ("Disable Adverts")==1) {return;}
		
		AdvertisingSystem advertToShow = null;

		
		if(Application.loadedLevelName=="Loading")
		{
			advertToShow = Instance.ChooseActiveSystem(enumShowAdvertType.Banner);
		}
		else
		{
			if(PlayerPrefs.GetInt("TotalNumberOfLevelSessions")>=int.Parse (GameEngine.GetSettingBlock("LevelsBeforeFirstVideoAd")))
			{
				if(timesSinceVideo>=int.Parse (GameEngine.GetSettingBlock("Video Advert Interval")))
				{
					advertToShow = Instance.ChooseActiveSystem(enumShowAdvertType.Any);
				}
				else
				{
					advertToShow = Instance.ChooseActiveSystem(enumShowAdvertType.BannerOrInterstitial);
				}
			}
			else
			{
				advertToShow = Instance.ChooseActiveSystem(enumShowAdvertType.BannerOrInterstitial);
			}
		}
	    
		if(advertToShow!=null)
		{
			Debug.Log("ShowingAdvert = true: ShowAdvert");
			ShowingAdvert = true;
			
			if(!advertToShow.IsVideo())
			{
				timesSinceVideo++;
			}
			else
			{
				timesSinceVideo = 0;
			}
			
			Debug.Log("Showing: "+advertToShow.name);
			advertToShow.Show(Instance.DoneShowingAdvert);
		}
		else
		{
			
		}
		
	   
	}
	
	private AdvertisingSystem ChooseActiveSystem (enumShowAdvertType showAdvertType)
	{
		if(ShowingAdvert) 
		{
			Debug.Log ("Already showing an ad");
			return(null);
		}
		List<AdvertisingSystem> activeAndAvailableAdvertingSystems = new List<AdvertisingSystem>();
	
			foreach(AdvertisingSystem s in Instance.AllAdvertisingSystems)
			{
				Debug.Log ("Checking "+s);	
				if(s.AdvertsAvailable (showAdvertType))
				{
					Debug.Log (s.name+" is available");
					activeAndAvailableAdvertingSystems.Add (s);
				}
				else
				{
					Debug.Log (s.name+" is not available");	
				}
			}
			
		if(activeAndAvailableAdvertingSystems.Count == 0) 
		{
			Debug.Log ("No active advertising systems available with an ad to show");
			return(null);
		}
		
	
			activeAndAvailableAdvertingSystems = activeAndAvailableAdvertingSystems.OrderBy(x => x.priority).ToList();
	
			AdvertisingSystem chosenSystem = activeAndAvailableAdvertingSystems[0];
			
		int joinedTotalPriority=0;
		List<AdvertisingSystem> joinedListOfSystems = new List<AdvertisingSystem>();
		
		foreach(AdvertisingSystem ads in activeAndAvailableAdvertingSystems)
		{
			if(ads.priority>joinedTotalPriority)
			{
				joinedListOfSystems.Clear ();
				joinedTotalPriority = ads.priority;

			}
				if(ads.priority==joinedTotalPriority)
					{
						joinedListOfSystems.Add (ads);
				}
			
			}
			
			chosenSystem=joinedListOfSystems[UnityEngine.Random.Range (0, joinedListOfSystems.Count)];
		
			return(chosenSystem);
	}

}
