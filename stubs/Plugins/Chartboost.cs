// Stand-in for the Chartboost SDK (namespace ChartboostSDK): an interstitial or rewarded video is
// cached as soon as it is asked for, and a shown one is displayed and closed on the next frame.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        internal static bool rewardedVideoCached;

        public static void cacheInterstitial(CBLocation location)
        {
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideoCached = true;
            if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Ad shown: Chartboost interstitial (" + location + ")");
            PluginCallbacks.NextFrame(() => { if (didDisplayInterstitial != null) didDisplayInterstitial(location); });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Ad shown: Chartboost rewarded video (" + location + ")");
            PluginCallbacks.NextFrame(() => { if (didDisplayRewardedVideo != null) didDisplayRewardedVideo(location); });
        }
    }

    public static class CBExternal
    {
        public static bool hasRewardedVideo(CBLocation location)
        {
            return Chartboost.rewardedVideoCached;
        }
    }

    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    /// Why an ad failed to load; the stand-in never fails, so no value is ever raised.
    public enum CBImpressionError { }
}
