// Stand-in for the Google Mobile Ads (AdMob) Unity plugin, namespace GoogleMobileAds.Api.
// Nothing goes over the network and nothing is drawn: a load succeeds at once and raises
// OnAdLoaded; showing an interstitial raises OnAdOpening and, as the player closes it at once,
// OnAdClosed.
// The game subscribes to every event; a stand-in raises only those its calls lead to.
#pragma warning disable 0067
using System;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Male
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>The targeting values are not sent anywhere, so the request carries none.</summary>
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show() { }
        public void Hide() { }
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        /// <summary>How many interstitials were loaded and put on the (absent) screen; tests read them.</summary>
        public static int LoadCount;
        public static int ShowCount;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            LoadCount++;
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>An ad is shown once; a new one must be loaded.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            ShowCount++;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId) { }
    }
}
