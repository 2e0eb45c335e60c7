// Stand-in for the Chartboost Unity SDK, namespace ChartboostSDK.
// Nothing goes over the network and nothing is drawn: caching succeeds at once and raises the
// did-cache event; showing raises display, then close and dismiss as the player closes it at once.
// The game subscribes to every event; a stand-in raises only those its calls lead to.
#pragma warning disable 0067
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    /// <summary>
    /// Only NoAdFound is defined in this stub, while the SDK's enum lists many more impression
    /// errors, so no other error value can reach the game's failure handlers.
    /// </summary>
    public enum CBImpressionError
    {
        NoAdFound
    }

    /// <summary>
    /// Empty in this stub, while the SDK defines click error values for didFailToRecordClick to
    /// report.
    /// </summary>
    public enum CBClickError
    {
    }

    public class CBLocation
    {
        /// <summary>
        /// Default is the only location in this stub, while the SDK offers many named locations.
        /// </summary>
        public static readonly CBLocation Default = new CBLocation("Default");

        private string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
        public static event Action<CBLocation> didDismissMoreApps;
        public static event Action<CBLocation> didCloseMoreApps;
        public static event Action<CBLocation> didClickMoreApps;
        public static event Action<CBLocation> didCacheMoreApps;
        public static event Action<CBLocation> didDisplayMoreApps;
        public static event Action<CBLocation, CBClickError> didFailToRecordClick;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation> didCacheInPlay;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
        public static event Action<CBLocation> willDisplayVideo;

        private static bool autoCache = true;
        private static HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        private static HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Remove(location)) {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                return;
            }
            if (didDisplayInterstitial != null) didDisplayInterstitial(location);
            if (didCloseInterstitial != null) didCloseInterstitial(location);
            if (didDismissInterstitial != null) didDismissInterstitial(location);
            if (autoCache) cacheInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideos.Add(location);
            if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
        }
    }
}
