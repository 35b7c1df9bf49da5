/*
 * Wraps the Chartboost SDK as an AdvertisingSystem that shows interstitials and rewarded videos at
 * the default location. Initialize stores the settings, hooks the SDK's cache, display and
 * load-failure events, and asks for one cached ad of each kind. The cache events set static flags,
 * and no further cache request is sent while a flag is set. AdvertsAvailable has to run before
 * Show, because it records in showVideo whether the Video type was asked for. Show then plays a
 * rewarded video or an interstitial to match. Each display event asks for another ad of its kind,
 * clears Advertising.ShowingAdvert and calls the stored callback with false.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartBoostAds : AdvertisingSystem
{
	public void Initialize(string theName,string theID,string theSigniture,int thePriority,string theV4VCsigniture)
	{
		
		name = theName;
		priority = thePriority;
		
		iD = theID;
		signiture = theSigniture;
		v4VCsigniture=theV4VCsigniture;

		Chartboost.didCacheInterstitial += OndidCacheInterstitialEvent; 
		Chartboost.didCacheRewardedVideo += OndidCacheVideoEvent;   
		Chartboost.didDisplayInterstitial += OndidShowInterstitialEvent;
		Chartboost.didDisplayRewardedVideo += OndidShowVideoEvent;
		Chartboost.didFailToLoadInterstitial += OndidFailToLoadInterstitialEvent;

		AskForChartboostCachedInterstitial ();
		AskForChartboostCachedVideo ();
	}
	/// <summary>
	/// Removes the five handlers Initialize added, so the static SDK events stop calling into this
	/// component once it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		Chartboost.didCacheInterstitial -= OndidCacheInterstitialEvent;
		Chartboost.didCacheRewardedVideo -= OndidCacheVideoEvent;
		Chartboost.didDisplayInterstitial -= OndidShowInterstitialEvent;
		Chartboost.didDisplayRewardedVideo -= OndidShowVideoEvent;
		Chartboost.didFailToLoadInterstitial -= OndidFailToLoadInterstitialEvent;
	}
	/// <summary>
	/// Static flags shared by all instances and set by the cache events. While one is true, the
	/// matching Ask method sends no cache request.
	/// </summary>
	static bool cachedChartboostInterstitialAvailable=false;
	static bool cachedChartboostVideoAvailable;
	private void AskForChartboostCachedInterstitial()
	{
		if(!cachedChartboostInterstitialAvailable)
		{
			ChartboostSDK.Chartboost.cacheInterstitial (CBLocation.Default);
		}
	}
	private void AskForChartboostCachedVideo()
	{
		if(!cachedChartboostVideoAvailable)
		{
			Debug.Log ("Ask chartboost to cache a video-----------------------------------------------");
			ChartboostSDK.Chartboost.cacheRewardedVideo (CBLocation.Default);
		}
	}
	
	public override bool IsVideo()
	{
		return(true);
	}
	
	/// <summary>
	/// Written by AdvertsAvailable and read by Show. It stays false, which gives an interstitial,
	/// until the Video type is asked for.
	/// </summary>
	bool showVideo;
	/// <summary>
	/// Set by Show and called by both display events. It belongs to this instance, unlike the
	/// static one in the AdColony wrapper.
	/// </summary>
	System.Action<bool> methodToCallWhenDoneShowingAd;
	
	public override void Show(System.Action<bool> methodToCallWhenDoneShowing)
	{
		methodToCallWhenDoneShowingAd = methodToCallWhenDoneShowing;
		
		if(showVideo)
		{
			ChartboostSDK.Chartboost.showRewardedVideo(CBLocation.Default);
		}
		else
		{
			ChartboostSDK.Chartboost.showInterstitial(CBLocation.Default);
		}
		
	}
	
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType)
	{
		return(AdvertsAvailable(advertType, false));
	}
	
	/// <summary>
	/// RewardableAd is not read, so the answer rests on advertType alone. Banner and any type not
	/// listed give false.
	/// </summary>
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType, bool RewardableAd)
	{
		Debug.Log ("AdvertsAvailable-----------------------------------------------");
		if(advertType==Advertising.enumShowAdvertType.Banner)
		{
			return(false);
		}
		
		else if(advertType==Advertising.enumShowAdvertType.Video)
		{
			showVideo=true;
			return cachedChartboostVideoAvailable;
		}
		else if(advertType==Advertising.enumShowAdvertType.Interstitial || advertType==Advertising.enumShowAdvertType.BannerOrInterstitial)
		{
			showVideo=false;
			return CBExternal.hasRewardedVideo(CBLocation.Default);
		}
		return false;
	}
	
	void OndidFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error)  
	{  
		Debug.Log("OndidFailToLoadInterstitialEvent" + error);  
	}  
	
	void OndidCacheVideoEvent(CBLocation location)  
	{  
		cachedChartboostVideoAvailable=true;
		Debug.Log("OndidCacheVideoEvent-----------------------------------------------");  
	}
	
	void OndidCacheInterstitialEvent(CBLocation location)  
	{  
		cachedChartboostInterstitialAvailable=true;
		Debug.Log("OndidCacheInterstitialEvent");  
	}
	
	/// <summary>
	/// Asks for the next video before reporting, though that request is skipped while
	/// cachedChartboostVideoAvailable is still true. It then hands the caller false.
	/// </summary>
	void OndidShowVideoEvent(CBLocation location)  
	{  
		AskForChartboostCachedVideo ();
		Advertising.ShowingAdvert=false;
		methodToCallWhenDoneShowingAd(false);
		Debug.Log("OndidShowVideoEvent");  
	}
	
	
	void OndidShowInterstitialEvent(CBLocation location)
	{
		AskForChartboostCachedInterstitial ();
		Advertising.ShowingAdvert=false;
		methodToCallWhenDoneShowingAd(false);
		Debug.Log("OndidShowInterstitialEvent");  
	}
	
	
}
