// Stand-in for the Facebook Audience Network Unity SDK, namespace AudienceNetwork.
// Nothing goes over the network and nothing is drawn: a load succeeds at once and calls the
// did-load callback; showing logs an impression.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50
    }

    public class AdView : IDisposable
    {
        public Action AdViewDidLoad;
        public Action<string> AdViewDidFailWithError;
        public Action AdViewWillLogImpression;
        public Action AdViewDidClick;

        public AdView(string placementId, AdSize size) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (AdViewDidLoad != null) AdViewDidLoad();
        }

        /// <summary>Places the banner at y; it stays there until disposed.</summary>
        public bool Show(double y)
        {
            if (AdViewWillLogImpression != null) AdViewWillLogImpression();
            return true;
        }

        public void Dispose() { }
    }

    public class InterstitialAd : IDisposable
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;

        public InterstitialAd(string placementId) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            if (InterstitialAdDidLoad != null) InterstitialAdDidLoad();
        }

        public bool Show()
        {
            if (InterstitialAdWillLogImpression != null) InterstitialAdWillLogImpression();
            return true;
        }

        public void Dispose() { }
    }
}
