/*
 * Wraps a single Google Mobile Ads rewarded ad on behalf of AdManager. Start initialises the SDK
 * and loads the first ad. ShowAd shows the ad if it is loaded; otherwise it reloads and reports an
 * AdMob failure so AdManager can fall back. Each load builds a new RewardedAd with its event
 * handlers attached, and closing an ad loads the next one and restarts AdManager's timer, while an
 * earned reward is forwarded to AdManager.GetReward.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour
{
  /// <summary>
  /// Replaced by CreateAndLoadRewardedAd on each reload, so the handlers are attached to every new
  /// instance.
  /// </summary>
  public RewardedAd rewardedAd;

  void Start()
  {
    string appId = "YOUR_ADMOB_APP_ID";

    MobileAds.Initialize(appId);

    CreateAndLoadRewardedAd();
  }

  /// <summary>
  /// Sends a fresh request into the current rewardedAd without creating a new ad or attaching
  /// handlers.
  /// </summary>
  public void RequestRewardAd()
  {
    AdRequest request = new AdRequest.Builder().Build();
    this.rewardedAd.LoadAd(request);
  }

  public void ShowAd()
  {
    // An ad that is not loaded yet is treated the same as a failed load, and a new one is loaded
    // for the next request.
    if (rewardedAd.IsLoaded())
    {
      rewardedAd.Show();
    }
    else
    {
      CreateAndLoadRewardedAd();
      AdManager.instance.HandleNoVideoLoadedMessage(AdSourceType.adMob);
    }
  }

  /// <summary>
  /// A new RewardedAd is created each time because the handlers are attached to it here. This runs
  /// on start, after a close, and when ShowAd finds nothing loaded.
  /// </summary>
  public void CreateAndLoadRewardedAd()
  {
    string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    rewardedAd = new RewardedAd(adUnitId);
    rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
    rewardedAd.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
    rewardedAd.OnAdOpening += HandleRewardedAdOpening;
    rewardedAd.OnAdFailedToShow += HandleRewardedAdFailedToShow;
    rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
    rewardedAd.OnAdClosed += HandleRewardedAdClosed;

    AdRequest request = new AdRequest.Builder().Build();
    this.rewardedAd.LoadAd(request);
  }


  public void HandleRewardedAdLoaded(object sender, EventArgs args)
  {
  }

  /// <summary>
  /// A failed load shows nothing by itself; ShowAd hands an unloaded ad to the fallback when the
  /// player asks for one, and loads again.
  /// </summary>
  public void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
  {
  }

  public void HandleRewardedAdOpening(object sender, EventArgs args)
  {
  }

  /// <summary>
  /// A failure to show takes the same fallback as a missing ad, so Unity Ads is tried next.
  /// </summary>
  public void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
  {
    AdManager.instance.HandleNoVideoLoadedMessage(AdSourceType.adMob);
  }

  /// <summary>
  /// Loads the next ad and restarts AdManager's ad timer; the reward itself is applied separately
  /// in HandleUserEarnedReward.
  /// </summary>
  public void HandleRewardedAdClosed(object sender, EventArgs args)
  {
    CreateAndLoadRewardedAd();
    AdManager.instance.ResetTimer();
  }

  /// <summary>
  /// The reward comes from AdManager's pending reward fields, not from the Reward argument.
  /// </summary>
  public void HandleUserEarnedReward(object sender, Reward args)
  {
    AdManager.instance.GetReward();
  }

  public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
  }

  public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    MonoBehaviour.print(
        "HandleRewardBasedVideoFailedToLoad event received with message: "
                         + args.Message);
    AdManager.instance.HandleNoVideoLoadedMessage(AdSourceType.adMob);
    RequestRewardAd();
  }

  public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
  }

  public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
  }

  public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
    RequestRewardAd();
  }

  public void HandleRewardBasedVideoRewarded(object sender, Reward args)
  {
    AdManager.instance.GetReward();
    RequestRewardAd();
  }

  public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
  }
}
