/*
 * Adapts an interstitial GameObject driven by VisualTAPSDKManager to the AdvertisingSystem
 * interface. Initialize takes the interstitial and the manager from the Advertising component on
 * the same object, detaches the interstitial so it survives scene loads, and records its initial
 * texture as the fallback. An advert counts as available once the texture differs from that
 * fallback. Show slides the interstitial into view and points the SDK at the client interaction
 * camera. CloseVisualTapInterstitial hides it and calls the stored callback with true.
 */
using System;
using UnityEngine;

public class VisualTapAds : AdvertisingSystem
{

	public static VisualTAPSDKManager visualTAPSDKManager;
	GameObject visualTapInterstitial;

	private Action<bool> methodToCallWhenDoneShowingAd;
	
	Texture visualTapFallbackTexture;
	
	public VisualTapAds()
	{
	}

	public void Initialize(string theName, string theID, string theSigniture, int thePriority, string theV4VCsigniture)
	{
		name = theName;
		priority = thePriority;
		iD = theID;
		signiture = theSigniture;
		v4VCsigniture = theV4VCsigniture;

		visualTapInterstitial = gameObject.GetComponent<Advertising>().VisualTapInterstitial;
		visualTapInterstitial.transform.parent = null;
		DontDestroyOnLoad(visualTapInterstitial);
		
		visualTAPSDKManager = gameObject.GetComponent<Advertising>().visualTAPSDKManager;
		
		visualTAPSDKManager.productID = iD;
		visualTAPSDKManager.myFallbackURL = GameEngine.GetSettingBlock("Advertising Fallback URL");
		visualTAPSDKManager.enabled = true;
		
		// Must be read before anything replaces the texture, because AdvertsAvailable compares
		// against this reference.
		visualTapFallbackTexture = visualTapInterstitial.renderer.material.mainTexture;
		
		visualTapInterstitial.SetActive(true);
	}

	public override bool IsVideo()
	{
		return false;
	}

	private void CloseVisualTapInterstitial()
	{
		Debug.Log ("CloseVisualTapInterstitial");
		
		visualTAPSDKManager.setCamera(Camera.main);
		VisualTAPSDKManager.mgr.setCamera(Camera.main);
		
		visualTapInterstitial.SetActive(false);
		
		// Parks the interstitial at local Y 20000 so Show's one-second tween to Y 0 slides it back
		// in.
		visualTapInterstitial.transform.localPosition = new Vector3(visualTapInterstitial.transform.localPosition.x, 20000.0f, visualTapInterstitial.transform.localPosition.z);
		
		Advertising.ShowingAdvert = false;

		methodToCallWhenDoneShowingAd(true); //Show is completed so attempt to show next Advertising System		
	}

	public override void Show(Action<bool> methodToCallWhenDoneShowing)
	{
		iTween.MoveTo(visualTapInterstitial, iTween.Hash("y", 0.0f, "time", 1.0f, "isLocal", true));
		visualTapInterstitial.SetActive (true);
		
		visualTAPSDKManager.setCamera(ClientInteraction.Instance.clientInteractionCamera);
		VisualTAPSDKManager.mgr.setCamera(ClientInteraction.Instance.clientInteractionCamera);
		
		methodToCallWhenDoneShowingAd = methodToCallWhenDoneShowing;
	}

	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType)
	{
		return AdvertsAvailable(advertType, false);
	}

	/// <summary>
	/// Video and None always return false, and RewardableAd is never consulted.
	/// </summary>
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType, bool RewardableAd)
	{
		if (advertType == Advertising.enumShowAdvertType.Interstitial ||
			advertType == Advertising.enumShowAdvertType.BannerOrInterstitial ||
			advertType == Advertising.enumShowAdvertType.Any)
		{
			if (visualTapInterstitial.renderer.material.mainTexture != visualTapFallbackTexture)
			{
				return true;
			}
		}
		
		return false;
	}
}
