/*
 * Wraps the AdColony video SDK as an AdvertisingSystem. Initialize stores the settings, hooks the
 * SDK's video-finished and reward events, and configures the SDK with the game version and the
 * single zone in signiture. Show and ShowWithReward work the same way: each fades the master
 * volume out, stores the caller's callback in a static field and plays the video. Either SDK event
 * then clears Advertising.ShowingAdvert, passes the outcome to that callback and fades the volume
 * back in over two seconds.
 */
using UnityEngine;

public class AdcolonyAds : AdvertisingSystem
{
	public void Initialize(string theName,string theID,string theSigniture,int thePriority,string theV4VCsigniture)
	{
		
		name = theName;
		priority = thePriority;
		
		iD = theID;
		signiture = theSigniture;
		v4VCsigniture=theV4VCsigniture;

		AdColony.OnVideoFinished += VideoFinishedDelegate;
		AdColony.OnV4VCResult += OnV4VCResult;


		AdColony.Configure(GameEngine.GetSettingBlock("Game Version"), iD, new string[]{signiture});


	}
	/// <summary>
	/// Unhooks the handlers Initialize added, so the static SDK events stop holding and calling
	/// this destroyed component.
	/// </summary>
	void OnDestroy()
	{
		AdColony.OnVideoFinished -= VideoFinishedDelegate;
		AdColony.OnV4VCResult -= OnV4VCResult;
	}
    
	
	public void OnV4VCResult(bool success, string name, int amount)
	{
		Advertising.ShowingAdvert = false;
		methodToCallWhenDoneShowingAd(success);
		GameEngine.FadeMasterVolume(1f, 2f);
	}
	public override bool IsVideo()
	{
		return (true);
	}
	/// <summary>
	/// Static, so one pending callback is shared by every instance, and the latest Show or
	/// ShowWithReward overwrites it.
	/// </summary>
	static System.Action<bool> methodToCallWhenDoneShowingAd;
	
	public void VideoFinishedDelegate(bool ad_shown)
	{
		if(ad_shown)
		{
			Debug.Log ("VideoFinishedDelegate");
			methodToCallWhenDoneShowingAd(true);
		}
		else
		{
			Debug.Log ("Did not show adcolony ad");
			methodToCallWhenDoneShowingAd(false);
		}
		Advertising.ShowingAdvert = false;
		GameEngine.FadeMasterVolume(1f, 2f);
	}
	
	/// <summary>
	/// Banner, interstitial and banner-or-interstitial requests are refused. Every other type is
	/// answered by whether the SDK has a video ready for signiture, rewarded or not.
	/// </summary>
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType, bool RewardableAd)
	{
		if(advertType==Advertising.enumShowAdvertType.Banner || advertType==Advertising.enumShowAdvertType.BannerOrInterstitial || advertType==Advertising.enumShowAdvertType.Interstitial)
		{
			return(false);
		}
		
		if(RewardableAd)
		{
			return(AdColony.IsVideoAvailable(signiture));
		}
		else
		{
			return (AdColony.IsVideoAvailable(signiture));
		}
	}
	
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType)
	{
		return(AdvertsAvailable(advertType, false));
	}
	
	public override void ShowWithReward(System.Action<bool> methodToCallWhenDoneShowing)
	{
		GameEngine.FadeMasterVolume(0f, 2f);
		methodToCallWhenDoneShowingAd = methodToCallWhenDoneShowing;
		AdColony.ShowVideoAd(signiture);
	}
	
	public override void Show(System.Action<bool> methodToCallWhenDoneShowing)
	{
		GameEngine.FadeMasterVolume(0f, 2f);
		methodToCallWhenDoneShowingAd = methodToCallWhenDoneShowing;
		AdColony.ShowVideoAd(signiture);
	}
	
}
