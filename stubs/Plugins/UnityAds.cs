// Stand-in for Unity Ads: the Advertisement API (namespace UnityEngine.Advertisements) and the
// older UnityAds API with its events. Every zone is ready once initialised; a shown ad is watched
// to the end on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported { get { return true; } }

        public static bool allowPrecache;

        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("Unity Ads initialised: " + appId);
            if (!initialized) PluginCallbacks.NextFrame(UnityAds.CampaignsAvailable);
            initialized = true;
        }

        public static bool isReady(string zoneId)
        {
            // This is ready for any zone once initialised and ignores zoneId, while the real
            // isReady is true only when an ad for that zone has loaded.
            return initialized;
        }

        public static void Show(string zoneId, ShowOptions options = null)
        {
            Debug.Log("Ad shown: Unity Ads (zone " + (zoneId ?? "default") + ")");
            // Every shown ad reports Finished on the next frame, while the real Show can also
            // report Skipped or Failed.
            if (options != null && options.resultCallback != null)
                PluginCallbacks.NextFrame(() => options.resultCallback(ShowResult.Finished));
        }
    }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult { Finished }
}

public static class UnityAds
{
    public static event Action OnCampaignsAvailable;
    public static event Action OnCampaignsFetchFailed;
    public static event Action OnShow;
    public static event Action OnHide;
    public static event Action OnVideoStarted;
    public static event Action<string, bool> OnVideoCompleted;

    internal static void CampaignsAvailable()
    {
        if (OnCampaignsAvailable != null) OnCampaignsAvailable();
    }

    public static void show(string zoneId, string rewardItemKey, Dictionary<string, string> options)
    {
        Debug.Log("Ad shown: Unity Ads video (zone " + zoneId + ", reward " + rewardItemKey + ")");
        PluginCallbacks.NextFrame(() =>
        {
            if (OnShow != null) OnShow();
            if (OnVideoStarted != null) OnVideoStarted();
            if (OnVideoCompleted != null) OnVideoCompleted(rewardItemKey, false);
            if (OnHide != null) OnHide();
        });
    }
}
