/*
 * Adapts the Unity Ads SDK to the AdvertisingSystem interface. Initialize stores identity fields,
 * subscribes handlers to the UnityAds events, and initializes Advertisement on supported
 * platforms. AdvertsAvailable checks the zone that fits the requested type and stores it in zone,
 * which Show then plays after fading master volume to zero over one second. Show's result callback
 * always reports false. A rewarded show instead ends through UnityAdsVideoCompleted, which reports
 * true unless the video was skipped.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class UnityadsAds : AdvertisingSystem
{
	private bool _campaignsAvailable = false;

	/// <summary>
	/// Static, so the newest Show or ShowWithReward caller replaces any earlier callback.
	/// </summary>
	private static Action<bool> methodToCallWhenDoneShowingAd;

	/// <summary>
	/// The zone that Show plays. It changes only when AdvertsAvailable finds a ready zone.
	/// </summary>
	private string zone = "pictureZone";

	public UnityadsAds()
	{
	}

	//Initialize the UnityAds System
	public void Initialize(string theName, string theID, string theSigniture, int thePriority, string theV4VCsigniture)
	{
		name = theName;
		priority = thePriority;
		iD = theID;
		signiture = theSigniture;
		v4VCsigniture = theV4VCsigniture;

		// OnDestroy removes these same handlers.
		UnityAds.OnCampaignsAvailable += UnityAdsCampaignsAvailable;             
		UnityAds.OnHide += UnityAdsHide;                                        
		UnityAds.OnShow += UnityAdsShow;   
		UnityAds.OnCampaignsFetchFailed += UnityAdsCampaignsFetchFailed;
		UnityAds.OnVideoCompleted += UnityAdsVideoCompleted;
		UnityAds.OnVideoStarted += UnityAdsVideoStarted;

		//Initlize UnityAds
		if (Advertisement.isSupported)
		{
			Advertisement.allowPrecache = true;
			// Initialize Unity Ads ADS with your publisher ID.
			Advertisement.Initialize(iD, false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}
	}

	void OnDestroy()
	{
		UnityAds.OnCampaignsAvailable -= UnityAdsCampaignsAvailable;
		UnityAds.OnHide -= UnityAdsHide;
		UnityAds.OnShow -= UnityAdsShow;
		UnityAds.OnCampaignsFetchFailed -= UnityAdsCampaignsFetchFailed;
		UnityAds.OnVideoCompleted -= UnityAdsVideoCompleted;
		UnityAds.OnVideoStarted -= UnityAdsVideoStarted;
	}

	public override bool IsVideo()
	{
		return true;
	}

	//Check if UnityAds have loaded and are ready to show
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType)
	{
		return AdvertsAvailable(advertType, false);
	}

	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType, bool RewardableAd)
	{
		// None and Any both return false. Interstitial types use the picture zone, and Video uses
		// the video zone. RewardableAd is never consulted.
		if (advertType == Advertising.enumShowAdvertType.None)
		{
			//When we pass in None, we just want to kickoff our initialization
			return false;
		}
		if (advertType == Advertising.enumShowAdvertType.BannerOrInterstitial ||
			advertType == Advertising.enumShowAdvertType.Interstitial)
		{
			if (Advertisement.isReady("pictureZone"))
			{
				zone = "pictureZone";
				return true;
			}
		}

		if (advertType == Advertising.enumShowAdvertType.Video)
		{
			if (Advertisement.isReady("defaultVideoAndPictureZone"))
			{
				zone = "defaultVideoAndPictureZone";
				return true;
			}
		}
	
		return false;
	}

	//UnityAds OnCampaignsAvailable event - all the available Adverts have been downloaded
	public void UnityAdsCampaignsAvailable()
	{
		Debug.Log("ADS: CAMPAIGNS READY!+++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
		_campaignsAvailable = true;
	}

	public override void Show(Action<bool> methodToCallWhenDoneShowing)
	{
		methodToCallWhenDoneShowingAd = methodToCallWhenDoneShowing;

		StartCoroutine(ShowAfterVolumeAdjust());
	}

	private IEnumerator ShowAfterVolumeAdjust()
	{
		GameEngine.FadeMasterVolume(0.0f, 1.0f);

		yield return new WaitForSeconds(1.0f);

		// The result value is ignored. The callback gets false, ShowingAdvert is cleared, and
		// volume fades back up over one second.
		Advertisement.Show(zone, new ShowOptions { resultCallback = result =>
		{
			Advertising.ShowingAdvert = false;
			methodToCallWhenDoneShowingAd(false);
			GameEngine.FadeMasterVolume(1.0f, 1.0f);
		} });

	}

	public override void ShowWithReward(Action<bool> methodToCallWhenDoneShowing)
	{
		Debug.Log ("UnityAds-ShowWithReward");
		methodToCallWhenDoneShowingAd = methodToCallWhenDoneShowing;
		
		StartCoroutine(ShowWithRewardAfterVolumeAdjust());
	}
	
	private IEnumerator ShowWithRewardAfterVolumeAdjust()
	{
		GameEngine.FadeMasterVolume(0.0f, 1.0f);
		
		yield return new WaitForSeconds(1.0f);
		// Show With Reward
		string zone_id = "defaultVideoAndPictureZone";
		string rewardItemKey = "Default";
		Dictionary<string,string> options = new Dictionary<string, string>();
		options.Add("openAnimated", "true");
		options.Add("noOfferScreen", "false");
		options.Add("sid", "testiSid");
		options.Add("muteVideoSounds", "false");
		options.Add("useDeviceOrientationForVideo", "true");
		
		UnityAds.show(zone_id, rewardItemKey, options);
	}
	
	public void UnityAdsCampaignsFetchFailed()
	{
		
	}
	
	public void UnityAdsShow()
	{
		
	}
	
	public void UnityAdsHide()
	{
		
	}
	
	/// <summary>
	/// Restores volume, logs an analytics event, and passes true to the stored callback only for a
	/// video that was not skipped.
	/// </summary>
	public void UnityAdsVideoCompleted (string rewardItemKey, bool skipped)
	{
		GameEngine.FadeMasterVolume(1.0f, 1.0f);
		GA.API.Design.NewEvent("Advertising:UnityAds");
		Debug.Log("ADS: VIDEO COMPLETE : " + rewardItemKey + " - " + skipped);

		bool completedVideo = true;
		if (skipped) completedVideo = false; //Video was skipped

		Advertising.ShowingAdvert = false;
		methodToCallWhenDoneShowingAd(completedVideo); //Show With Reward Has finished
	}

	public void UnityAdsVideoStarted()
	{
		
	}

}
