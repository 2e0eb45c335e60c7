using System;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdTests
{
	int chartboostShown;

	void CountChartboost (CBLocation location)
	{
		chartboostShown++;
	}

	// The scene's ad object. No interstitial choice has come from the server before (the config
	// download fails offline), so the stored one applies: 0 lets the rotation run over all networks.
	// Facebook is not allowed, so the rotation goes Chartboost, AdMob, Unity Ads.
	AdBannerManager BuildAds ()
	{
		EngineLoop.Reset ();
		PlayerPrefs.SetInt ("InterstitialConfigRecordname", 0);
		PlayerPrefs.SetInt ("FacebookAdsAllowedRecord", 0);
		GameObject go = new GameObject ("AdBannerManager");
		go.AddComponent<UserManager> ();
		go.AddComponent<RewardAdManager> ();
		AdBannerManager ads = go.AddComponent<AdBannerManager> ();
		EngineLoop.RunFrame ();
		Chartboost.didDisplayInterstitial += CountChartboost;
		return ads;
	}

	[Fact]
	public void ShowInterstitialAD_AdsDisabledByPlayer_ShowsNothing ()
	{
		AdBannerManager ads = BuildAds ();
		try {
			// As a purchase does.
			UserManager.GetInstance ().AdDisabled = true;
			ads.DisableAd ();
			int admobShown = InterstitialAd.ShowCount;

			ads.ShowInterstitialAD ();
			ads.ShowInterstitialAD ();

			Assert.True (AdBannerManager.IsAdDisabled ());
			Assert.Equal (0, chartboostShown);
			Assert.Equal (admobShown, InterstitialAd.ShowCount);
			Assert.Empty (EngineLoop.errors);
		} finally {
			Chartboost.didDisplayInterstitial -= CountChartboost;
		}
	}

	[Fact]
	public void ShowInterstitialAD_ShowsThroughRotation_ClosedAdMobLoadsNext ()
	{
		AdBannerManager ads = BuildAds ();
		try {
			int admobShown = InterstitialAd.ShowCount;

			ads.ShowInterstitialAD ();
			Assert.Equal (1, chartboostShown);
			Assert.Equal (admobShown, InterstitialAd.ShowCount);

			// Next in the rotation is AdMob. Its refill after a show loads no AdMob ad, so the one
			// load seen is the closed event's.
			int admobLoads = InterstitialAd.LoadCount;
			ads.ShowInterstitialAD ();
			Assert.Equal (1, chartboostShown);
			Assert.Equal (admobShown + 1, InterstitialAd.ShowCount);
			Assert.Equal (admobLoads + 1, InterstitialAd.LoadCount);
			Assert.Empty (EngineLoop.errors);
		} finally {
			Chartboost.didDisplayInterstitial -= CountChartboost;
		}
	}
}
