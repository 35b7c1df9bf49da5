// Stand-in for the AdColony SDK: a configured zone always has a video, and a shown video finishes
// on the next frame (OnVideoFinished with true). No zone is a V4VC zone, so OnV4VCResult is never
// raised.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public static event Action<bool> OnVideoFinished;
    public static event Action<bool, string, int> OnV4VCResult;

    static readonly List<string> zones = new List<string>();

    public static void Configure(string appVersion, string appId, string[] zoneIds)
    {
        Debug.Log("AdColony configured: app " + appId + ", version " + appVersion);
        zones.AddRange(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return zones.Contains(zoneId);
    }

    public static void ShowVideoAd(string zoneId)
    {
        Debug.Log("Ad shown: AdColony video (zone " + zoneId + ")");
        PluginCallbacks.NextFrame(() => { if (OnVideoFinished != null) OnVideoFinished(true); });
    }
}
