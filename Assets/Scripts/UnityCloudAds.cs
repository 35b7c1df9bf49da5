using UnityEngine;
using System.Collections;

public class UnityCloudAds : AdvertisingSystem
{
	private System.Action<bool> methodToCallWhenDoneShowingAd;

	private float showingAdvertTime;
	private bool showingAdvert;
	private bool unityCloudCrashed=false;
	
	public void Initialize(string theName,string theID,string theSigniture,int thePriority,string theV4VCsigniture)
	{
		
		name = theName;
		priority = thePriority;
		
		iD = theID;
		signiture = theSigniture;
		v4VCsigniture=theV4VCsigniture;
		#if (UNITY_IOS||UNITY_ANDROID)
			UnityEngine.Advertisements.Advertisement.Initialize (iD, false);
		#endif
	}
	
	
	public override bool IsVideo()
	{
		return(false);
	}
	
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType)
	{
		return (AdvertsAvailable(advertType, false));
	}
	
	public override bool AdvertsAvailable(Advertising.enumShowAdvertType advertType, bool RewardableAd)
	{
		if(unityCloudCrashed){return(false);}
		if(advertType==Advertising.enumShowAdvertType.Banner)
		{
			return(false);
		}
		else if(advertType==Advertising.enumShowAdvertType.Video)
		{
			return(false);
		}
		else
		{
			#if (UNITY_IOS||UNITY_ANDROID)
				if (UnityEngine.Advertisements.Advertisement.isReady (null)) {
					Debug.Log (" UnityCloud ads abailable");
					return(true);
				}
			#endif
		}
		return(false);
	}
	
	public override void Show(System.Action<bool> methodToCallWhenDoneShowing)
	{
		#if (UNITY_IOS||UNITY_ANDROID)
			methodToCallWhenDoneShowingAd=methodToCallWhenDoneShowing;
			UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions { resultCallback = AdResultCallback ,pause=false};
			try
			{
				UnityEngine.Advertisements.Advertisement.Show (null, options);
			}
			catch (System.Exception ex)
			{
				Debug.Log (ex.Message);
				Advertising.ShowingAdvert = false;
			}
			showingAdvertTime = Time.time;
			showingAdvert=true;
			StartCoroutine (switchOffManually ());
		#endif
	}
	
	IEnumerator switchOffManually()
	{
		while (Time.time - showingAdvertTime < 10) {
			yield return true;
		}
		
		Debug.Log ("10 seconds passed");
		if (showingAdvert) {
			showingAdvert = false;
			Debug.Log ("switch Advert Off Manually");
			Advertising.ShowingAdvert = false;
			unityCloudCrashed=true;
		} else {
			Debug.Log ("showingAdvert was false.");
		}
		
	}
	
	#if (UNITY_IOS||UNITY_ANDROID)
	void AdResultCallback (UnityEngine.Advertisements.ShowResult showResult) {
		if (showResult == UnityEngine.Advertisements.ShowResult.Finished) {
			GA.API.Design.NewEvent ("Advertising:UnityCloudAds:Viewed");
		}
		showingAdvert = false;
		Advertising.ShowingAdvert = false;
		methodToCallWhenDoneShowingAd(showResult == UnityEngine.Advertisements.ShowResult.Finished);
	}
	#endif
}
