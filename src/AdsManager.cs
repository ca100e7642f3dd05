/*
 * Wraps the Appodeal SDK for interstitial and rewarded-video ads in a singleton that survives
 * scene loads. On start it calls Init only if the consent question was answered before. Otherwise
 * it shows the active scene's GDPR dialog, and the SDK stays uninitialized until something calls
 * the public Init. ShowRewardedAd stores one callback, which the SDK's finished event later
 * invokes. ShowInterstitial is throttled by startTime, which it shares with CanShowInterstitial.
 */
using I2.Loc;

using System;

using UnityEngine;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

using CodeStage.AntiCheat.ObscuredTypes;

public class AdsManager : Singleton<AdsManager>, IRewardedVideoAdListener
{
	public const string KEY_CONSENT = "kegdprcon";
	protected override bool IsDontDestroyOnLoad
	{
		get
		{
            return true;
		}
	}

	/// <summary>
	/// Holds the reward action from the latest ShowRewardedAd call; a newer call replaces it, and
	/// onRewardedVideoFinished invokes whatever is stored.
	/// </summary>
	private System.Action callback;

	//Interstitial time
	private DateTime startTime;
	private TimeSpan interstitialTime;
	protected override void OnStart()
	{
		base.OnStart();
		// Starting the clock at launch means the first interstitial is also held back until 300
		// seconds have passed.
		startTime = DateTime.UtcNow;

		bool consentAsked = ObscuredPrefs.GetBool(PlayerData.KEY_CONSENT_ASKED, false);
		if(consentAsked)
        {
			Init();
        }
        else
        {
			Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowGDPRDialog();
		}
	}

	public void Init()
	{
		string appKey = "YOUR_APPODEAL_APP_KEY";
		// Bit flags combined with OR so a single initialize call enables both ad types.
		int adTypesToEnable = Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO;
		Appodeal.disableLocationPermissionCheck();
		Appodeal.disableWriteExternalStoragePermissionCheck();

		Appodeal.disableNetwork("ogury");
		Appodeal.disableNetwork("mmedia");
		Appodeal.disableNetwork("flurry");
		Appodeal.disableNetwork("startapp");
		Appodeal.disableNetwork("inmobi");
		Appodeal.disableNetwork("mailru");
		Appodeal.disableNetwork("applovin");

		Appodeal.setAutoCache(Appodeal.INTERSTITIAL, true);
		Appodeal.setAutoCache(Appodeal.REWARDED_VIDEO, true);

		// Consent is false until KEY_CONSENT has been saved; this object is registered for the
		// rewarded events below before initializing.
		bool hasConsent = ObscuredPrefs.GetBool(KEY_CONSENT, false);
		Appodeal.setRewardedVideoCallbacks(this);
		Appodeal.initialize(appKey, adTypesToEnable, hasConsent);
	}

    private void OnApplicationFocus(bool hasFocus)
    {
        if(hasFocus)
        {
			Appodeal.onResume();
		}
    }

    public void ShowRewardedAd(Analytics.VIDEO_LOCATION location, Action callback)
	{
		if (IsRewardedReady())
		{
			this.callback = callback;
			Appodeal.show(Appodeal.REWARDED_VIDEO);
		}
		else
		{
			// No video is loaded, so the callback is neither stored nor run. The miss is logged
			// and a localized error dialog is shown instead.
			Analytics.LogNoVideo(location);
			Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowInfo(
				LocalizationManager.GetTranslation("Dialog.Title.Error"),
				LocalizationManager.GetTranslation("Dialog.NoAds"),
				TextAnchor.MiddleCenter);
		}
	}

	public bool IsRewardedReady()
	{
		return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
	}

	public void ShowInterstitial()
	{
		if (CanShowInterstitial())
		{
			if(Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
				Analytics.LogInterstitial();
				Appodeal.show(Appodeal.INTERSTITIAL);
				// The 300-second window restarts only when an ad was actually shown; an attempt
				// with nothing loaded leaves the clock running.
				startTime = DateTime.UtcNow;
			}
			
		}
	}

	private bool CanShowInterstitial()
	{
		if (Singleton<PlayerData>.Instance.PremiumMember.Value)
		{
			return false;
		}

		if (Singleton<PlayerData>.Instance.NoAds.Value)
		{
			return false;
		}

		// Example: 299 s after the last show gives false, 301 s gives true. Premium and no-ads
		// players return false before the timer is checked.
		interstitialTime = DateTime.UtcNow - startTime;
		return interstitialTime.TotalSeconds > 300;
	}


	public void onRewardedVideoFailedToLoad()
	{
	}

	public void onRewardedVideoShown()
	{
	}

	public void onRewardedVideoClosed(bool finished)
	{
	}

	public void onRewardedVideoLoaded(bool precache)
	{
	}

	public void onRewardedVideoFinished(double amount, string name)
	{
        // The reward runs only on this event; the amount and name sent by the SDK are ignored.
        if (callback != null)
        {
			callback();
        }
	}
}
