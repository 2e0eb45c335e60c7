/*
 * Runs the game's banner, interstitial and rewarded-video ads across Chartboost, Facebook Audience
 * Network, AdMob and Unity Ads. Start reads stored flags from PlayerPrefs, preloads interstitials
 * and the rewarded video, requests a Facebook or AdMob banner when the screen leaves room, and
 * starts CheckCountry, which saves downloaded settings back to PlayerPrefs. ShowInterstitialAD
 * rotates through the four interstitial networks from interstitialNextType, shows the first one
 * with a ready ad, then requests replacements. GetInstance returns the object set in Start, so
 * callers need Start to have run; Chartboost callbacks are attached in OnEnable and detached in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using ChartboostSDK;

public class AdBannerManager : MonoBehaviour {

	private const string MY_AD_LOG = "MyAdLog";

	/// <summary>
	/// True when Facebook Audience Network ads may be used; read once in Start from
	/// FACEBOOK_ADS_ALLOWED_RECORD, which defaults to 1, so Facebook is allowed on a first run, and
	/// checked before Facebook banners and interstitials are requested or shown.
	/// </summary>
	private bool facebookAdsAllowedFlag;
	private const string FACEBOOK_ADS_ALLOWED_RECORD = "FacebookAdsAllowedRecord";

	private string facebookBannerId = "YOUR_FACEBOOK_BANNER_PLACEMENT_ID";
	private string facebookInterstitialId = "YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID";

	private string admobBannerId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
	private string admobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	private string admobRewardId = "YOUR_ADMOB_REWARD_AD_UNIT_ID";

	/// <summary>
	/// Interstitial settings from the server use their own numbering, 0 to 5. CheckCountry matches
	/// the downloaded text against these values and stores the match under this key, and
	/// GetNextInterstitialType maps each one to an INTERSTITIAL_TYPE_ value below.
	/// </summary>
	private const string INTERSTITIAL_CONFIG_RECORD = "InterstitialConfigRecordname";
	private const int INTERSTITIAL_ALL = 0;
	private const int INTERSTITIAL_CHARTBOOST = 1;
	private const int INTERSTITIAL_ADMOB = 2;
	private const int INTERSTITIAL_UNITYADS = 3;
	private const int INTERSTITIAL_NONE = 4;
	private const int INTERSTITIAL_FACEBOOK = 5;

	/// <summary>
	/// Current config value; Start defaults it to INTERSTITIAL_UNITYADS when nothing is stored, and
	/// CheckCountry may overwrite it during the session.
	/// </summary>
	private int interstitialConfig;

	/// <summary>
	/// Facebook banner; null when none exists or after DisableAd disposes it.
	/// </summary>
	AudienceNetwork.AdView adBannerView;
	AudienceNetwork.InterstitialAd interstitialFacebookAd;
	/// <summary>
	/// Set by the Facebook load callback and cleared when that ad is shown; ShowInterstitialAD
	/// reads this flag instead of asking the Facebook object.
	/// </summary>
	bool isFacebookInterstitialLoaded = false;

	const string gameId = "YOUR_UNITY_ADS_GAME_ID";
	const bool enableTestMode = false;

	/// <summary>
	/// AdMob banner, created only in RequestAdmobBanner.
	/// </summary>
	BannerView bannerView;
	/// <summary>
	/// AdMob interstitial, replaced by each RequestInterstitial call; InterstitialADInit first
	/// requests it only when UserManager reports ads enabled.
	/// </summary>
	InterstitialAd interstitial;

	/// <summary>
	/// Assigned in Start and returned by GetInstance; null until Start runs.
	/// </summary>
	private static AdBannerManager _instance;
	
	/// <summary>
	/// PlayerPrefs key for the ads-removed flag. 1 means disabled, and any other value, including
	/// the default 0 when the key is absent, means enabled.
	/// </summary>
	private const string RECORD_NAME = "AdDisabled";
	private int adDisabled;

	private bool requesting;

	/// <summary>
	/// Starts far in the past so the first check in IsTimeControlAllowed passes; UpdateTimeControl
	/// moves it to the moment of each Chartboost, Facebook or Unity Ads show.
	/// </summary>
	private DateTime lastInterstitialTime = new DateTime (2000, 1, 1);
	private const int INTERSTITIAL_TIME_GAP = 0;

	/// <summary>
	/// Network that the next ShowInterstitialAD tries first; holds an INTERSTITIAL_TYPE_ value, not
	/// a config value.
	/// </summary>
	private int interstitialNextType = INTERSTITIAL_TYPE_CB;

	private const int INTERSTITIAL_LEVEL_START = -1;

	/// <summary>
	/// Minimum margin, in units of a 640-wide layout, that WillDisplayAD requires before a banner
	/// is requested.
	/// </summary>
	public const int DEFINE_BANNER_HEIGHT = 85;

	/// <summary>
	/// Banner y position moved by the test methods, 10 per call.
	/// </summary>
	private int testY = 620;

	/// <summary>
	/// Rotation order used by ShowInterstitialAD. Values 1 to 4 cycle in this order, 0 stands for
	/// no network, and INTERSTITIAL_TYPE_MAX is the wrap point, so one show attempt visits MAX - 1
	/// = 4 networks.
	/// </summary>
	private const int INTERSTITIAL_TYPE_NONE = 0;
	private const int INTERSTITIAL_TYPE_CB = 1;
	private const int INTERSTITIAL_TYPE_FACEBOOK = 2;
	private const int INTERSTITIAL_TYPE_ADMOB = 3;
	private const int INTERSTITIAL_TYPE_UNITYADS = 4;
	private const int INTERSTITIAL_TYPE_MAX = 5;

	/// <summary>
	/// Subtracted from the height when placing the Facebook banner; it matches the BANNER_HEIGHT_50
	/// size requested in RequestFacebookBanner.
	/// </summary>
	private int _facebookBannerHeight = 50;

	// Use this for initialization
	void Start () {
		// _instance is set first because RequestAdmobRewardVideo below reads its id through
		// GetInstance. Stored settings are read before CheckCountry runs. A downloaded Facebook
		// flag therefore only takes effect the next time Start runs, while interstitialConfig is
		// also updated directly.
		_instance = this;
		int flag = PlayerPrefs.GetInt (FACEBOOK_ADS_ALLOWED_RECORD, 1);
		if (flag == 1) {
			facebookAdsAllowedFlag = true;
		} else {
			facebookAdsAllowedFlag = false;
		}

		// Until a download has succeeded, Unity Ads is the fixed interstitial network.
		interstitialConfig = PlayerPrefs.GetInt (INTERSTITIAL_CONFIG_RECORD, INTERSTITIAL_UNITYADS);

		adDisabled = PlayerPrefs.GetInt (RECORD_NAME);
		InterstitialADInit ();
		RequestAdmobRewardVideo ();
		// A banner is requested only when ads are not disabled and the screen has room. Facebook
		// is tried first when allowed, and its failure callback falls back to the AdMob banner.
		if (WillDisplayAD ()) {
			if (facebookAdsAllowedFlag) {
				RequestFacebookBanner();
			} else {
				RequestAdmobBanner ();
			}
		}
		// Started by name as a coroutine; it runs after Start returns and spans several frames
		// while its requests complete.
		StartCoroutine ("CheckCountry");
	}

	/// <summary>
	/// Downloads two settings in sequence. The text after the first "&lt;br&gt;" in the first reply
	/// is sent as a country id to a second service, whose "true" reply allows Facebook ads and any
	/// other reply forbids them; that result goes only to PlayerPrefs. The interstitial config
	/// request runs even when the country steps fail.
	/// </summary>
	private IEnumerator CheckCountry()
	{
		WWW wwwData = new WWW ("http://api.wipmania.com/");
		yield return wwwData;
		if(wwwData.error == null) {
			// IndexOf returns -1 when "<br>" is missing, so the id then starts at index 3 of the
			// whole text.
			string cID = wwwData.text.Substring (wwwData.text.IndexOf ("<br>") + 4);

			string url = "https://ads-config.example/AdsConfig/FacebookAdsConfig.php?game=YummyCrushMania&country=" + cID;
			WWW www = new WWW ( url); // Multi-platform http async class (use this, rather than www.blah)
			yield return www; // Wait for the loading to finish...

			// A failed second request leaves the stored Facebook flag unchanged.
			if(www.error == null) {
				string text = www.text.Trim ();
				if (text.Equals ("true")) {
					PlayerPrefs.SetInt (FACEBOOK_ADS_ALLOWED_RECORD, 1);
					PlayerPrefs.Save ();
				} else {
					PlayerPrefs.SetInt (FACEBOOK_ADS_ALLOWED_RECORD, 0);
					PlayerPrefs.Save ();
				}
			}
		}

		string interstitialConfigURL = "https://ads-config.example/AdsConfig/InterstitialConfig.php?game=YummyCrushMania&platform=Google";
		WWW wwwDataInterstitial = new WWW (interstitialConfigURL);
		yield return wwwDataInterstitial;
		// On error, both the in-memory config and the stored config stay as they were.
		if (wwwDataInterstitial.error != null) {
			yield break;
		}

		// Only the exact strings "0" to "5" change the config, in memory and in PlayerPrefs; any
		// other reply is ignored. ShowInterstitialAD checks the new value on its next call and
		// passes it through GetNextInterstitialType after a show.
		string interstitialText = wwwDataInterstitial.text.Trim ();
		if (interstitialText.Equals ("1")) {
			interstitialConfig = INTERSTITIAL_CHARTBOOST;
			PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
			PlayerPrefs.Save ();
		} else if (interstitialText.Equals ("2")) {
			interstitialConfig = INTERSTITIAL_ADMOB;
			PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
			PlayerPrefs.Save ();
		} else if (interstitialText.Equals ("3")) {
			interstitialConfig = INTERSTITIAL_UNITYADS;
			PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
			PlayerPrefs.Save ();
		} else if (interstitialText.Equals ("4")) {
			interstitialConfig = INTERSTITIAL_NONE;
			PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
			PlayerPrefs.Save ();
		} else if (interstitialText.Equals ("5")) {
			interstitialConfig = INTERSTITIAL_FACEBOOK;
			PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
			PlayerPrefs.Save ();
		} else if (interstitialText.Equals ("0")) {
			interstitialConfig = INTERSTITIAL_ALL;
			PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
			PlayerPrefs.Save ();
		}

	}

	/// <summary>
	/// Subscribes on every enable; OnDisable removes the same handlers, so toggling the object does
	/// not attach them twice.
	/// </summary>
	void OnEnable()
	{
		SetupCBDelegates ();
	}

	void SetupCBDelegates()
	{
		Chartboost.didInitialize += didInitialize;

		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;

		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.willDisplayVideo += willDisplayVideo;
	}

	
	void OnDisable()
	{
		Chartboost.didInitialize -= didInitialize;

		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}

	/// <summary>
	/// Most Chartboost handlers here only write to the log. Caching and showing are driven from
	/// InterstitialADInit and ShowInterstitialAD, because auto-caching is turned off.
	/// </summary>
	void didInitialize (bool status)
	{
		Debug.Log (string.Format ("didInitialize: {0}", status));
	}
	
	void didFailToLoadInterstitial (CBLocation location, CBImpressionError error)
	{
		Debug.Log (string.Format ("didFailToLoadInterstitial: {0} at location {1}", error, location));
	}

	void didDismissInterstitial (CBLocation location)
	{
		Debug.Log ("didDismissInterstitial: " + location);
	}

	void didCloseInterstitial (CBLocation location)
	{
		Debug.Log ("didCloseInterstitial: " + location);
	}

	void didClickInterstitial (CBLocation location)
	{
		Debug.Log ("didClickInterstitial: " + location);
	}

	void didCacheInterstitial (CBLocation location)
	{
		Debug.Log ("didCacheInterstitial: " + location);
	}

	void didDisplayInterstitial (CBLocation location)
	{
		Debug.Log ("didDisplayInterstitial: " + location);
	}

	void didFailToLoadMoreApps (CBLocation location, CBImpressionError error)
	{
		Debug.Log (string.Format ("didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}

	void didDismissMoreApps (CBLocation location)
	{
		Debug.Log (string.Format ("didDismissMoreApps at location: {0}", location));
	}

	void didCloseMoreApps (CBLocation location)
	{
		Debug.Log (string.Format ("didCloseMoreApps at location: {0}", location));
	}

	void didClickMoreApps (CBLocation location)
	{
		Debug.Log (string.Format ("didClickMoreApps at location: {0}", location));
	}

	void didCacheMoreApps (CBLocation location)
	{
		Debug.Log (string.Format ("didCacheMoreApps at location: {0}", location));
	}

	void didDisplayMoreApps (CBLocation location)
	{
		Debug.Log ("didDisplayMoreApps: " + location);
	}

	void didFailToRecordClick (CBLocation location, CBClickError error)
	{
		Debug.Log (string.Format ("didFailToRecordClick: {0} at location: {1}", error, location));
	}

	void didFailToLoadRewardedVideo (CBLocation location, CBImpressionError error)
	{
		Debug.Log (string.Format ("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}

	void didDismissRewardedVideo (CBLocation location)
	{
		Debug.Log ("didDismissRewardedVideo: " + location);
	}

	void didCloseRewardedVideo (CBLocation location)
	{
		Debug.Log ("didCloseRewardedVideo: " + location);
	}

	void didClickRewardedVideo (CBLocation location)
	{
		Debug.Log ("didClickRewardedVideo: " + location);
	}

	void didCacheRewardedVideo (CBLocation location)
	{
		Debug.Log ("didCacheRewardedVideo: " + location);
	}

	/// <summary>
	/// The one Chartboost handler with an effect: it forwards the reward amount and location to
	/// RewardAdManager, which must exist when a rewarded video completes.
	/// </summary>
	void didCompleteRewardedVideo (CBLocation location, int reward)
	{
		Debug.Log (string.Format ("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));

		RewardAdManager.GetInstance().HandleChartboostRewardVideoComplete(location, reward);
	}

	void didDisplayRewardedVideo (CBLocation location)
	{
		Debug.Log ("didDisplayRewardedVideo: " + location);
	}
	
	void didCacheInPlay (CBLocation location)
	{
		Debug.Log ("didCacheInPlay called: " + location);
	}
	
	void didFailToLoadInPlay (CBLocation location, CBImpressionError error)
	{
		Debug.Log (string.Format ("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	
	void didPauseClickForConfirmation ()
	{
	}

	void willDisplayVideo (CBLocation location)
	{
		Debug.Log ("willDisplayVideo: " + location);
	}

	/// <summary>
	/// Static check used before requesting a banner. Unless ads are disabled, it scales the screen
	/// to a width of 640 and takes half the height beyond 960. For 1080x1920: 1920*640/1080 =
	/// 1137.8, and (1137.8-960)/2 = 88.9 &gt;= 85, so true. For 1080x1800 the result is 53.3, so
	/// false. A screen under 1.5 times as tall as wide gives a negative margin and false.
	/// </summary>
	public static bool WillDisplayAD()
	{
		int adDisabled = PlayerPrefs.GetInt(RECORD_NAME);
		if (adDisabled == 1) {
			return false;
		} else {
			float actualHeight = ((float)Screen.height * 640) / (float)Screen.width;
			if ((actualHeight - 960)/2 >= DEFINE_BANNER_HEIGHT) {
				return true;
			} else {
				return false;
			}
		}
	}

	public static AdBannerManager GetInstance(){
		return AdBannerManager._instance;
	}

	/// <summary>
	/// Reads PlayerPrefs on each call rather than the adDisabled field, so it reflects DisableAd
	/// and EnableAd at once.
	/// </summary>
	public static bool IsAdDisabled ()
	{
		int adDisabled = 0;
		adDisabled = PlayerPrefs.GetInt (RECORD_NAME);
		if (adDisabled == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Persists the disabled flag and removes banners. The AdMob banner is only hidden, so EnableAd
	/// can show it again, while the Facebook banner is disposed and its field cleared.
	/// </summary>
	public void DisableAd()
	{
		adDisabled = 1;
		PlayerPrefs.SetInt (RECORD_NAME, adDisabled);
		PlayerPrefs.Save ();
		if (bannerView != null) {
			bannerView.Hide();
		}
		if (adBannerView != null) {
			adBannerView.Dispose ();
			adBannerView = null;
		}
	}

	/// <summary>
	/// Persists the enabled flag and reshows banners that still exist; it does not request new
	/// ones.
	/// </summary>
	public void EnableAd()
	{
		adDisabled = 0;
		PlayerPrefs.SetInt (RECORD_NAME, adDisabled);
		PlayerPrefs.Save ();
		if (bannerView != null) {
			bannerView.Show();
		}
		if (adBannerView != null) {
			adBannerView.Show((Screen.height/2 - 50));
		}
	}

	/// <summary>
	/// Chartboost auto-caching is turned off, so interstitial and rewarded-video caches fill only
	/// through the explicit cache calls here and in ShowInterstitialAD. Network requests depend on
	/// UserManager's AdDisabled flag, not the PlayerPrefs record. Unity Ads is initialized whenever
	/// the platform supports it, and the rotation starts at Chartboost unless the config fixes a
	/// network.
	/// </summary>
	void InterstitialADInit()
	{
		Chartboost.setAutoCacheAds (false);
		if (!UserManager.GetInstance ().AdDisabled) {
			Debug.Log("MyAdLog  @@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call CBBinding init");
			Chartboost.cacheInterstitial(CBLocation.Default);
			Chartboost.cacheRewardedVideo(CBLocation.Default);
			RequestInterstitial ();
			RequestFacebookInterstitial();
		}

		if (Advertisement.isSupported) {
			Advertisement.Initialize (gameId, enableTestMode);
		}

		interstitialNextType = GetNextInterstitialType (INTERSTITIAL_TYPE_CB);
	}

	/// <summary>
	/// Allows a show once HighestStage reaches INTERSTITIAL_LEVEL_START (-1) and the clock does not
	/// read earlier than lastInterstitialTime.
	/// </summary>
	public bool IsTimeControlAllowed()
	{
		if (StageManager.HighestStage < INTERSTITIAL_LEVEL_START) {
			return false;
		}
		if (DateTime.Now.Subtract(lastInterstitialTime).TotalSeconds < 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Called after Chartboost, Facebook and Unity Ads shows to restart the interval measured by
	/// IsTimeControlAllowed.
	/// </summary>
	public void UpdateTimeControl()
	{
		lastInterstitialTime = DateTime.Now;
	}

	/// <summary>
	/// Shows at most one interstitial per call. It starts at interstitialNextType, tries up to four
	/// networks in rotation order, skips any without a ready ad, and then requests replacements
	/// depending on which one showed. Nothing happens when the config is INTERSTITIAL_NONE, the
	/// time check fails or UserManager reports ads disabled.
	/// </summary>
	public void ShowInterstitialAD()
	{
		if (interstitialConfig == INTERSTITIAL_NONE) {
			return;
		}
		if (!IsTimeControlAllowed ()) {
			return;
		}
		if (!UserManager.GetInstance ().AdDisabled) {
			Debug.Log ("MyAdLogMMMMMMMMMMM  CB cache = " + Chartboost.hasInterstitial(CBLocation.Default));
			Debug.Log ("MyAdLog  MMMMMMMMMMM  Facebook cache =" + isFacebookInterstitialLoaded);
			Debug.Log ("MyAdLogMMMMMMMMMMM  Admob cache = " + interstitial.IsLoaded());

			if(Advertisement.isSupported){
				Debug.Log ("MyAdLogMMMMMMMMMMM  Unity ads cache = " + Advertisement.IsReady ());
			}
			// The counter i counts attempts, while nextType walks the rotation. Example: starting
			// at ADMOB (3), it tries 3 and 4, wraps to 1, then tries 2.
			int nextType = interstitialNextType;
			int shownType = INTERSTITIAL_TYPE_NONE;
			for (int i = 0; i < INTERSTITIAL_TYPE_MAX - 1; i ++) {
				switch (nextType) {
				case INTERSTITIAL_TYPE_CB:
					if (Chartboost.hasInterstitial(CBLocation.Default)) {
						Debug.Log ("MyAdLog  ShowInterstitialAD  enter  Displayed Chartboost ==== ");
						// Pushing i past the loop bound ends the loop after this pass, so only one
						// ad is shown. The next call starts at the following network unless the
						// config fixes one; with config ADMOB, every call starts at AdMob and
						// still falls through to the others.
						i = INTERSTITIAL_TYPE_MAX + 5;
						interstitialNextType = GetNextInterstitialType (INTERSTITIAL_TYPE_FACEBOOK);
						Chartboost.showInterstitial(CBLocation.Default);
						shownType = INTERSTITIAL_TYPE_CB;
						UpdateTimeControl ();
					}
					break;
				case INTERSTITIAL_TYPE_FACEBOOK:
					if (facebookAdsAllowedFlag && isFacebookInterstitialLoaded) {
						Debug.Log ("MyAdLog  ShowInterstitialAD  enter  Displayed Facebook Interstitial ==== ");
						i = INTERSTITIAL_TYPE_MAX + 5;
						interstitialNextType = GetNextInterstitialType (INTERSTITIAL_TYPE_ADMOB);
						interstitialFacebookAd.Show ();
						// Cleared at once so the same loaded ad is not offered again until a new
						// load callback sets the flag.
						isFacebookInterstitialLoaded = false;
						Debug.Log("MyAdLogHas cached facebook ads. Display it");
						shownType = INTERSTITIAL_TYPE_FACEBOOK;
						UpdateTimeControl();
					}
					break;
				case INTERSTITIAL_TYPE_ADMOB:
					if (interstitial.IsLoaded ()) {
						Debug.Log ("MyAdLog  ShowInterstitialAD  enter  Displayed AdMob ==== ");
						i = INTERSTITIAL_TYPE_MAX + 5;
						interstitialNextType = GetNextInterstitialType (INTERSTITIAL_TYPE_UNITYADS);
						// The replacement AdMob ad is requested by HandleInterstitialClosed after
						// this one closes, not in the follow-up switch.
						interstitial.Show ();
						shownType = INTERSTITIAL_TYPE_ADMOB;
					}
					break;
				case INTERSTITIAL_TYPE_UNITYADS:
					if (Advertisement.IsReady () ) {
						Debug.Log ("MyAdLog  ShowInterstitialAD  enter  Displayed unity ads ==== ");
						i = INTERSTITIAL_TYPE_MAX + 5;
						interstitialNextType = GetNextInterstitialType (INTERSTITIAL_TYPE_CB);
						Advertisement.Show ();
						shownType = INTERSTITIAL_TYPE_UNITYADS;
						UpdateTimeControl();
					} 
					break;
				}
				// Also runs after a show; the value is then unused because the loop ends.
				nextType ++;
				if (nextType >= INTERSTITIAL_TYPE_MAX) {
					nextType = INTERSTITIAL_TYPE_CB;
				}
			}

			// Refills caches for networks other than the one just shown. Chartboost and AdMob are
			// requested only when not already loaded, while RequestFacebookInterstitial replaces
			// the current Facebook ad and returns at once when Facebook is not allowed. Unity Ads
			// is not requested in this switch.
			switch (shownType) {
			// No network had an ad ready, so all three requestable networks are asked to load.
			case INTERSTITIAL_TYPE_NONE:
				Debug.Log("MyAdLog  _+_+_+_+_+_+_+_+  start cache all ADS");
				RequestInterstitial ();
				RequestFacebookInterstitial();
				Chartboost.cacheInterstitial(CBLocation.Default);
				break;
			case INTERSTITIAL_TYPE_CB:
				Debug.Log ("MyAdLog  MMMMMMMMMMM  start cache CB and unity and Admob");
				if (!Chartboost.hasInterstitial(CBLocation.Default)) {
					Debug.Log ("MyAdLog_+_+_+_+_+_+_+_+  start cache CB");
					Chartboost.cacheInterstitial(CBLocation.Default);
				}
				if (!interstitial.IsLoaded ()) {
					Debug.Log ("MyAdLog_+_+_+_+_+_+_+_+  start cache Admob");
					RequestInterstitial ();
				}
				RequestFacebookInterstitial();
				break;
			case INTERSTITIAL_TYPE_FACEBOOK:
				Debug.Log ("MyAdLogMMMMMMMMMMM  start cache CB and Admob");
				if (!Chartboost.hasInterstitial(CBLocation.Default)) {
					Debug.Log ("MyAdLog_+_+_+_+_+_+_+_+  start cache CB");
					Chartboost.cacheInterstitial(CBLocation.Default);
				}
				if (!interstitial.IsLoaded ()) {
					Debug.Log("MyAdLog_+_+_+_+_+_+_+_+  start cache ADmob");
					RequestInterstitial();
				}
				break;
			// AdMob is not requested here because HandleInterstitialClosed does it.
			case INTERSTITIAL_TYPE_ADMOB:
				Debug.Log ("MyAdLogMMMMMMMMMMM  start cache CB and Upsight");
				if (!Chartboost.hasInterstitial(CBLocation.Default)) {
					Debug.Log ("MyAdLog_+_+_+_+_+_+_+_+  start cache CB");
					Chartboost.cacheInterstitial(CBLocation.Default);
				}
				RequestFacebookInterstitial();
				break;
			case INTERSTITIAL_TYPE_UNITYADS:
				if (!Chartboost.hasInterstitial(CBLocation.Default)) {
					Debug.Log ("MyAdLog_+_+_+_+_+_+_+_+  start cache CB");
					Chartboost.cacheInterstitial(CBLocation.Default);
				}
				if (!interstitial.IsLoaded ()) {
					Debug.Log("MyAdLog_+_+_+_+_+_+_+_+  start cache Admob");
					RequestInterstitial();
				}
				RequestFacebookInterstitial();
				break;
			}
		}
	}

	/// <summary>
	/// Maps the remote config to a fixed network type. INTERSTITIAL_ALL, or any unknown value,
	/// returns rotationType, so the rotation runs freely. INTERSTITIAL_NONE returns
	/// INTERSTITIAL_TYPE_NONE, which matches no case in the show loop.
	/// </summary>
	int GetNextInterstitialType(int rotationType)
	{
		if (interstitialConfig == INTERSTITIAL_CHARTBOOST) {
			return INTERSTITIAL_TYPE_CB;
		} else if (interstitialConfig == INTERSTITIAL_ADMOB) {
			return INTERSTITIAL_TYPE_ADMOB;
		} else if (interstitialConfig == INTERSTITIAL_UNITYADS) {
			return INTERSTITIAL_TYPE_UNITYADS;
		} else if (interstitialConfig == INTERSTITIAL_FACEBOOK) {
			return INTERSTITIAL_TYPE_FACEBOOK;
		} else if (interstitialConfig == INTERSTITIAL_NONE) {
			return INTERSTITIAL_TYPE_NONE;
		} else {
			return rotationType;
		}
	}

	#region Test Code

	/// <summary>
	/// Test helpers that move an existing Facebook banner up or down by 10 and show the new y in
	/// the test UI.
	/// </summary>
	public void TestBannerUp()
	{
		if (adBannerView != null) {
			testY -= 10;
			adBannerView.Show(testY);
		}

		Debug.Log ("testY=" + testY);
		MyUIRoot.GetInstance().DisplayTestText();
	}

	public void TestBannerDown()
	{
		if (adBannerView != null) {
			testY += 10;
			adBannerView.Show(testY);
		}

		Debug.Log ("testY=" + testY);
		MyUIRoot.GetInstance().DisplayTestText();
	}

	#endregion

	/// <summary>
	/// Replaces any earlier Facebook banner, then loads a new one. On load it is placed at the
	/// screen height divided by ScaledDensity, minus the banner height; on failure the AdMob banner
	/// is requested instead.
	/// </summary>
	private void RequestFacebookBanner()
	{
		Debug.Log("MyAdLog  RequestFacebookBanner enter---");
		if (adBannerView != null) {
			adBannerView.Dispose ();
			adBannerView = null;
		}
		adBannerView = new AudienceNetwork.AdView(
			facebookBannerId,
			AudienceNetwork.AdSize.BANNER_HEIGHT_50
		);
		adBannerView.Register(gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		adBannerView.AdViewDidLoad = (delegate() {
			Debug.Log("MyAdLogAd view loaded. Show y pos=" + ((Screen.height/2) - _facebookBannerHeight));
			Debug.Log("MyAdLogAd view loaded. Show Density=" + DisplayMetricsAndroid.Density);
			Debug.Log("MyAdLogAd view loaded. Show DensityDPI=" + DisplayMetricsAndroid.DensityDPI);
			Debug.Log("MyAdLogAd view loaded. Show WidthPixels=" + DisplayMetricsAndroid.WidthPixels);
			Debug.Log("MyAdLogAd view loaded. Show HeightPixels=" + DisplayMetricsAndroid.HeightPixels);
			Debug.Log("MyAdLogAd view loaded. Show ScaledDensity=" + DisplayMetricsAndroid.ScaledDensity);
			Debug.Log("MyAdLogAd view loaded. Show XDPI=" + DisplayMetricsAndroid.XDPI);
			Debug.Log("MyAdLogAd view loaded. Show YDPI=" + DisplayMetricsAndroid.YDPI);

			// Example: a 1920-pixel-high screen with ScaledDensity 3 places the banner at 640 - 50
			// = 590.
			adBannerView.Show((Screen.height/DisplayMetricsAndroid.ScaledDensity) - _facebookBannerHeight);
		});

		adBannerView.AdViewDidFailWithError = (delegate(string error) {
			Debug.Log("MyAdLogAd view failed to load with error: " + error);
			RequestAdmobBanner();
		});

		adBannerView.AdViewWillLogImpression = (delegate() {
			Debug.Log("MyAdLogAd view logged impression.");
		});

		adBannerView.AdViewDidClick = (delegate() {
			Debug.Log("MyAdLogAd view clicked.");
		});

		adBannerView.LoadAd();
	}

	/// <summary>
	/// Loads the AdMob rewarded video on the shared RewardBasedVideoAd instance. The id is read
	/// through GetInstance, so _instance must already be set, as Start does before calling this.
	/// </summary>
	public void RequestAdmobRewardVideo()
	{
		Debug.Log("MyAdLog  RequestAdmobRewardVideo enter---");

		AdRequest request = new AdRequest.Builder().Build();
		RewardBasedVideoAd.Instance.LoadAd(request, AdBannerManager.GetInstance().admobRewardId);
	}


	/// <summary>
	/// Destroys any earlier AdMob banner before creating a smart banner at the bottom of the
	/// screen. HandleAdLoaded shows it unless ads are disabled, and HandleAdFailedToLoad calls this
	/// method again, so requests repeat until one loads.
	/// </summary>
	private void RequestAdmobBanner()
	{
		Debug.Log("MyAdLog  RequestAdmobBanner enter---");
		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
		bannerView = new BannerView(
			admobBannerId,
			AdSize.SmartBanner, 
			AdPosition.Bottom
		);
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.OnAdOpening += this.HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += this.HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

		bannerView.LoadAd(createAdRequest());
	}

	/// <summary>
	/// Replaces the Facebook interstitial on every call, including one already loaded. Only the new
	/// ad's load callback sets isFacebookInterstitialLoaded; a failure just logs, and
	/// ShowInterstitialAD then moves on to other networks.
	/// </summary>
	private void RequestFacebookInterstitial()
	{
		if (!facebookAdsAllowedFlag) {
			return;
		}
		Debug.Log("MyAdLog  RequestFacebookInterstitial  enter  facebookAdsAllowedFlag=" + facebookAdsAllowedFlag);
		if (interstitialFacebookAd != null) {
			interstitialFacebookAd.Dispose ();
			interstitialFacebookAd = null;
		}
		interstitialFacebookAd = new AudienceNetwork.InterstitialAd(facebookInterstitialId);
		interstitialFacebookAd.Register(gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		interstitialFacebookAd.InterstitialAdDidLoad = (delegate() {
			Debug.Log("MyAdLogFacebook Interstitial ad loaded.");
			isFacebookInterstitialLoaded = true;
		});

		interstitialFacebookAd.InterstitialAdDidFailWithError = (delegate(string error) {
			Debug.Log("MyAdLogFacebook Interstitial ad failed to load with error: " + error);
		});

		interstitialFacebookAd.InterstitialAdWillLogImpression = (delegate() {
			Debug.Log("MyAdLogFacebook Interstitial ad logged impression.");
		});

		interstitialFacebookAd.InterstitialAdDidClick = (delegate() {
			Debug.Log("MyAdLogFacebook Interstitial ad clicked.");
		});

		interstitialFacebookAd.LoadAd();
	}

	/// <summary>
	/// Destroys the previous AdMob interstitial and starts loading a new one. The load result is
	/// only logged, and ShowInterstitialAD polls IsLoaded instead.
	/// </summary>
	private void RequestInterstitial()
	{
		Debug.Log("MyAdLog  RequestInterstitial  enter");
		if (interstitial != null) {
			interstitial.Destroy();
			interstitial = null;
		}
		interstitial = new InterstitialAd(admobInterstitialId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the user returned from the app after an ad click.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		interstitial.LoadAd(createAdRequest());
	}

	// Returns an ad request with custom ad targeting.
	private AdRequest createAdRequest()
	{
		// Builds a fresh request on each call with fixed targeting values; both the AdMob banner
		// and the AdMob interstitial use it.
		return new AdRequest.Builder()
			.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}
	
	/// <summary>
	/// Shows the AdMob interstitial only if it is loaded; this path bypasses the rotation and time
	/// checks in ShowInterstitialAD.
	/// </summary>
	private void ShowInterstitial()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
		else {
			print("Interstitial is not ready yet.");
		}
	}

#region ADMOB

	// Called when an ad request has successfully loaded.
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		// Checks the PlayerPrefs flag at load time, so a banner whose load completes after
		// DisableAd stays hidden.
		print("MyAdLogAdmob banner HandleAdLoaded event received.");
		if (!IsAdDisabled()) {
			bannerView.Show();
		}
	}
	
	// Called when an ad request failed to load.
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("MyAdLogAdmob banner HandleFailedToReceiveAd event received with message: " + args.Message);
		// Each failure starts a new request straight away through RequestAdmobBanner, which
		// destroys this banner first.
		RequestAdmobBanner();
	}
	
	// Called when an ad is clicked.
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("MyAdLogAdmob banner HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		print("MyAdLogAdmob banner HandleAdClosing event received");
	}

	// Called when the user returned from the app after an ad click.
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("MyAdLogAdmob banner HandleAdClosed event received");
	}
	
	// Called when the ad click caused the user to leave the application.
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("MyAdLogAdmob banner HandleAdLeftApplication event received");
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		Debug.Log("MyAdLog  HandleInterstitialLoaded event received.");
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("MyAdLog  HandleInterstitialFailedToLoad event received with message: " + args.Message);
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
		// Starts loading the next AdMob interstitial as soon as one closes, which is why
		// ShowInterstitialAD does not request AdMob after showing it.
		RequestInterstitial();
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

#endregion

}
