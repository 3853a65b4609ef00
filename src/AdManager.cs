/*
 * Routes interstitial and rewarded-video ads across Chartboost, AdMob, Vungle and Unity Ads. While
 * an ad is up, it shows a blocker overlay and mutes game audio. It also keeps a daily rewarded-ad
 * count in PlayerData. Interstitial requests try Chartboost first and fall back to an AdMob
 * interstitial that is loaded at Start and reloaded after each close. Rewarded requests store the
 * caller's callback and play Vungle when its playable flag is set, otherwise Unity Ads; a
 * completed view reaches RewardIncentivized, which decrements the count and calls the callback.
 * The static flags isVunglePlayable and adIsPlaying link the static request methods to the
 * instance event handlers.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using Bribedex;

public class AdManager : Bribedex.Singleton<AdManager>
{
  /// <summary>
  /// Overlay toggled by EnableBlocker; it must be assigned, because every ad path dereferences it.
  /// </summary>
  public GameObject adblocker;
  public bool hideNextAd=false;
  InterstitialAd interstitial;

  public string vungleAndroidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";
  public string vungleAndroidReportID = "YOUR_VUNGLE_ANDROID_REPORT_ID";

  public string vungleIOSAppID = "YOUR_VUNGLE_IOS_APP_ID";
  public string vungleIOSReportID = "YOUR_VUNGLE_IOS_REPORT_ID";

  public string admobAndroidAdUnitID = "YOUR_ADMOB_ANDROID_AD_UNIT_ID";
  public string admobIOSAdUnitID = "YOUR_ADMOB_IOS_AD_UNIT_ID";

  public const int INCENTIVE_ADS_PER_DAY = 1000;
  public const int COIN_REWARD_PER_AD = 50;
  public const string INCENTIVE_REMAINING_STRING = "INCENTIVE_REMAINING";
  public const string LAST_DAY_STRING = "LAST_AD_DAY";

  static bool isVunglePlayable = false;
  /// <summary>
  /// Set when a rewarded ad is started and cleared by the Vungle and Unity finish handlers;
  /// RequestIncentivized ignores calls while it is true.
  /// </summary>
  static bool adIsPlaying = false;

  /// <summary>
  /// Invoked only with true, from RewardIncentivized, then cleared; a skipped or failed ad leaves
  /// it stored until the next request replaces it.
  /// </summary>
  static Action<bool> incentiveCallback;

  void Awake()
  {
    // Only the object the singleton resolves to runs Initialize; any other copy destroys its
    // GameObject, leaving a single manager.
    if(Instance != null)
    {
      if(Instance == this)
      {
        Initialize();
      }
      else
      {
        Destroy(gameObject);
      }
    }
  }

  void Initialize()
  {
  }

  // Use this for initialization
  void Start ()
  {
    Debug.Log("AdManager start");
    VungleStart();
    AdMobStart();
  }

  void OnEnable()
  {
    ChartboostOnEnable();

  }

  void OnDisable()
  {
    ChartboostOnDisable();
  }

  void ChartboostOnEnable()
  {
    Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
    Chartboost.didDismissInterstitial += didDismissInterstitial;
    Chartboost.didCloseInterstitial += didCloseInterstitial;
  }

  void ChartboostOnDisable()
  {
    Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
    Chartboost.didDismissInterstitial -= didDismissInterstitial;
    Chartboost.didCloseInterstitial -= didCloseInterstitial;
  }

  void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) 
  {
    EnableBlocker(false);
  }
  void didDismissInterstitial(CBLocation location) 
  {
    EnableBlocker(false);
  }
  void didCloseInterstitial(CBLocation location) 
  {
    EnableBlocker(false);
  }

  void ShowAdMob()
  {
    // If no AdMob ad is loaded, the blocker is dropped at once so the screen is not left covered
    // waiting for an ad that will not show.
    if(interstitial != null && interstitial.IsLoaded())
    {
      Debug.Log("Show Admob loaded yes");
      interstitial.Show();
    }
    else
    {
      Debug.Log("Show Admob loaded no");
      Singleton<AdManager>.Instance.EnableBlocker(false);
    }
  }

  void AdMobStart()
  {
    RequestNewAd();
  }

  void RequestNewAd()
  {
    string adUnitId = admobAndroidAdUnitID;

    Debug.Log("Admob initialize");
    // A fresh InterstitialAd is created and its handlers attached on every call, so each close
    // queues a new load for the next RequestInterstitial.
    interstitial = new InterstitialAd(adUnitId);
    interstitial.OnAdClosed += new System.EventHandler<System.EventArgs>(AdMobOnAdClose);
    interstitial.OnAdFailedToLoad += new System.EventHandler<AdFailedToLoadEventArgs>(AdMobOnAdLoadFail);
    interstitial.OnAdLeavingApplication += new System.EventHandler<System.EventArgs>(AdMobOnAdAppLeave);
    interstitial.OnAdLoaded += new System.EventHandler<System.EventArgs>(AdMobOnAdLoad);
    interstitial.OnAdOpening += new System.EventHandler<System.EventArgs>(AdMobOnAdOpen);

    AdRequest request = new AdRequest.Builder()
      .Build();

    interstitial.LoadAd(request);
  }

  void AdMobOnAdClose(System.Object obj, System.EventArgs args)
  {
    EnableBlocker(false);
    // Reload right after closing so the next fallback interstitial is ready.
    RequestNewAd();
    //Unpause amusement park sfx here
    Singleton<AudioManager>.Instance.UnMute();
  }

  void AdMobOnAdLoadFail(System.Object obj, System.EventArgs args)
  {
    EnableBlocker(false);
    Singleton<AudioManager>.Instance.UnMute();
  }

  void AdMobOnAdAppLeave(System.Object obj, System.EventArgs args)
  {
    
  }

  void AdMobOnAdLoad(System.Object obj, System.EventArgs args)
  {
    
  }

  void AdMobOnAdOpen(System.Object obj, System.EventArgs args)
  {
    //Pause amusement park sfx here
    Singleton<AudioManager>.Instance.Mute();
  }

  void VungleStart()
  {
    // The adPlayableEvent handler keeps isVunglePlayable current, and RequestIncentivized reads
    // that flag to choose a network.
    Vungle.init(vungleAndroidAppID,vungleIOSAppID,"");
    Vungle.onAdStartedEvent += VungleAdStart;
    Vungle.onAdFinishedEvent += VungleAdFinish;
    Vungle.adPlayableEvent += VungleAdPlayable;
  }

  void VungleAdPlayable(bool adPlayable)
  {
    if(adPlayable)
    {
      isVunglePlayable = true;
    }
    else
    {
      isVunglePlayable = false;
    }
  }

  void VungleAdStart()
  {
    EnableBlocker(true);
    Debug.Log("VUNGLE: AD DID PLAY");
    adIsPlaying = true;
    //Pause amusement park sfx here
    Singleton<AudioManager>.Instance.Mute();
  }

  void VungleAdFinish(AdFinishedEventArgs finishEvent)
  {
    Debug.Log("VUNGLE: AD DONE PLAY"+finishEvent.IsCompletedView);
    // Only a fully watched ad pays out; a partial view still clears the flag, blocker and mute
    // below.
    if(finishEvent.IsCompletedView)
    {
      RewardIncentivized();
    }
    adIsPlaying = false;
    EnableBlocker(false);
    Singleton<AudioManager>.Instance.UnMute();
  }

  public void ShowUnityAds()
  {
    if (Advertisement.IsReady()) 
    {
      Debug.Log("SHOW UNITY ADS");
      adIsPlaying = true;
      EnableBlocker(true);

      // Unity Ads reports the outcome to HandleShowResult, which does the reward and cleanup.
      var options = new ShowOptions {resultCallback = HandleShowResult};
      Advertisement.Show("rewardedVideo", options);
    }
    else
    {
      // When Unity Ads is not ready, the flag and blocker are reset, but the stored
      // incentiveCallback is not called.
      adIsPlaying = false;
      EnableBlocker(false);
    }
  }

  void HandleShowResult (ShowResult result) 
  {
    Debug.Log("UNITY AD CALLBACK");
    switch (result)
    {
      case ShowResult.Finished:
        Debug.Log("The ad was successfully shown.");
        RewardIncentivized();
        break;
      case ShowResult.Skipped:
        Debug.Log("The ad was skipped before reaching the end.");
        break;
      case ShowResult.Failed:
        Debug.LogError("The ad failed to be shown.");
        break;
    }
    // Each of the three results clears the playing flag and blocker; only Finished pays a reward.
    adIsPlaying = false;
    EnableBlocker(false);
  }

  void RewardIncentivized()
  {
    int remainingAds = PlayerData.Instance.LevelForKey(INCENTIVE_REMAINING_STRING);
    // Takes one from the remaining daily count, e.g. 1000 becomes 999; no lower bound is applied
    // here.
    PlayerData.Instance.SetKeyValue(INCENTIVE_REMAINING_STRING, remainingAds-1);

    if(incentiveCallback != null)
    {
      incentiveCallback(true);
    }
    incentiveCallback = null;
  }

  void UpdateAdsCount()
  {
    if(PlayerData.Instance != null)
    {
      string lastDay = PlayerData.Instance.GetStringValueForKey(LAST_DAY_STRING);
      DateTime current = System.DateTime.Today;

      Debug.Log("UPDATING AD COUNT");
      // An empty stored day means the key was never written, so the day is recorded and the count
      // starts at INCENTIVE_ADS_PER_DAY.
      if(lastDay == string.Empty)
      {
        Debug.Log("NO DAY");
        //First Time Opening App
        PlayerData.Instance.SetStringValueForKey(LAST_DAY_STRING, current.ToString());
        PlayerData.Instance.SetKeyValue(INCENTIVE_REMAINING_STRING, INCENTIVE_ADS_PER_DAY);
      }
      else
      {
        DateTime last;
        // If parsing fails, last stays DateTime.MinValue, so the day difference below is large and
        // the count resets.
        System.DateTime.TryParse(lastDay, out last);

        Debug.Log("CUR: "+current.Date+" LAST: "+last.Date+" DIFF: "+(current.Date-last.Date).Days);

        // Whole calendar days are compared: stored yesterday gives 1 and resets to 1000; the same
        // day gives 0 and keeps the count; a clock moved backwards gives a negative value and also
        // keeps it.
        if((current.Date-last.Date).Days>0)
        {
          //Day is greater, so a new day, set old to current & reset incentives
          Debug.Log("DAYS GREATER");
          PlayerData.Instance.SetStringValueForKey(LAST_DAY_STRING, current.ToString());
          PlayerData.Instance.SetKeyValue(INCENTIVE_REMAINING_STRING, INCENTIVE_ADS_PER_DAY);
        }
        else
        {
          Debug.Log("SAME OR LESS DAY");
          //Maintain the number if less than 1 day
        }
      }
    }
  }

  /// <summary>
  /// Forwards pause and resume to Vungle and refreshes the daily count on every resume.
  /// </summary>
  void OnApplicationPause(bool pauseStatus) 
  {
    if(pauseStatus)
    {
      Vungle.onPause();
    }
    else
    {
      Vungle.onResume();
      UpdateAdsCount();
    }
  }

  public static void RequestInterstitial(string placementTag)
  {
    Debug.Log("AdManager requested: Interstitial");
    // Chartboost is always checked at the HomeScreen location; without a cached ad, the AdMob
    // interstitial is used.
    if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
    {
      Debug.Log("AdManager requested: Chartboost");
      Chartboost.showInterstitial(CBLocation.HomeScreen);
    }
    else
    {
      Debug.Log("AdManager requested: Admob");
      AdManager.Instance.ShowAdMob();
    }
  }

  public static void RequestIncentivized(Action<bool> callback)
  {
    // A request made while another rewarded ad is playing is dropped without calling back.
    if(adIsPlaying == false)
    {
      incentiveCallback = callback;
      if(isVunglePlayable)
      {
        Debug.Log("VUNGLE  AD PLAYING");
        // The flag is set before play so that a second request arriving before VungleAdStart is
        // also ignored.
        adIsPlaying = true;
        Dictionary<string, object> options = new Dictionary<string, object> ();
        options ["incentivized"] = "YES"; 

        Singleton<AdManager>.Instance.EnableBlocker(true);
        Vungle.playAdWithOptions (options);
      }
      else
      {
        Debug.Log("UNITY ADS PLAYING");
        AdManager.Instance.ShowUnityAds();
      }
    }
  }

  public static bool HasIncentivizedAds()
  {
    // Matches the network choice in RequestIncentivized: true if either Vungle or Unity Ads could
    // show now.
    if(isVunglePlayable || Advertisement.IsReady())
    {
      return true;
    }
    return false;
  }

  public void EnableBlocker(bool isEnabled)
  {
    Debug.Log("TRIGGER AD BLOCKER: "+isEnabled);
    adblocker.gameObject.SetActive(isEnabled);
  }
}
