/*
 * Coordinates rewarded video ads and the reward they pay out. ShowRewardedVideo checks
 * connectivity and asks the AdMob manager to show an ad, and an AdMob failure comes back through
 * HandleNoVideoLoadedMessage, which falls back to Unity Ads. When Unity Ads or ironSource fail as
 * well, a limited number of free-reward messages are shown before the plain no-video message.
 * GetReward applies the pending reward held in _rewardType, _rewardLevel and _rewardValue, which
 * must be set before the ad plays, then clears the type and value. adGCDTimer is restarted to
 * adGCD on a reward, a free-reward message and an ad close, and counts down to zero in Update.
 */
using Evolution;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdManager : MonoBehaviour
{
  [HideInInspector] public AdMobManager adMobManager;
  [HideInInspector] public UnityAdsManager unityAdsManager;
  [HideInInspector] public IronSourceManager ironSourceManager;

  /// <summary>
  /// Pending reward, read by GetReward when AdMob reports an earned reward; GetReward uses
  /// _rewardLevel for the creature reward as the spawn level.
  /// </summary>
  public RewardType _rewardType;
  public int _rewardLevel;
  public float _rewardValue;

  /// <summary>
  /// freeRewardsGained counts free-reward messages shown when Unity Ads or ironSource have no
  /// video; once it reaches freeRewardsLimit, the plain no-video message is shown instead.
  /// </summary>
  public int freeRewardsLimit;
  public int freeRewardsGained = 0;

  /// <summary>
  /// adGCD is the value ResetTimer loads into adGCDTimer; Update lowers the timer by frame time and
  /// clamps it at zero.
  /// </summary>
  public float adGCD;
  public float adGCDTimer;

  public static AdManager instance;

  void Awake()
  {
    // Called before the duplicate check, so the surviving first instance persists across scene
    // loads; a duplicate is destroyed at end of frame and stops here.
    DontDestroyOnLoad(this);
    if (instance != null)
    {
      Destroy(gameObject);
      Debug.LogWarning("More than one Ads manager in the scene");
      return;
    }
    else
    {
      instance = this;
    }
    // References left unset are filled from components on the same object. Unity Ads is
    // initialised here, while the AdMob manager initialises itself in its own Start.
    if (adMobManager == null)
      adMobManager = GetComponent<AdMobManager>();
    if (unityAdsManager == null)
      unityAdsManager = GetComponent<UnityAdsManager>();
    unityAdsManager.Init();
    ResetTimer();
  }

  /// <summary>
  /// With no network reachability, the no-internet message is shown and no ad is requested.
  /// Otherwise AdMob is tried first and reports back through HandleNoVideoLoadedMessage if it
  /// cannot show.
  /// </summary>
  public void ShowRewardedVideo()
  {
    if (Application.internetReachability == NetworkReachability.NotReachable)
      GameController.instance._uiIngame.uiMessageNoInternet.Show();
    else
      adMobManager.ShowAd();
  }

  /// <summary>
  /// An AdMob failure is logged and handed to Unity Ads, returning before any failure message. A
  /// Unity Ads or ironSource failure shows the free-reward message while freeRewardsGained is below
  /// freeRewardsLimit. For example, with a limit of 3, the first three failures show
  /// uiMessageNoVideoReward and the fourth falls through. Any other source, or a used-up limit,
  /// logs the failure and shows uiMessageNoVideo.
  /// </summary>
  public void HandleNoVideoLoadedMessage(AdSourceType adSource)
  {
    if (adSource == AdSourceType.adMob)
    {
      AnalyticsManager.instance.LogEvent("ad_failed_admob");
      unityAdsManager.ShowAd();
      return;
    }
    else if (adSource == AdSourceType.unityAd || adSource == AdSourceType.ironSource)
    {
      if (freeRewardsGained < freeRewardsLimit)
      {
        freeRewardsGained++;
        GameController.instance._uiIngame.uiMessageNoVideoReward.Show();
        ResetTimer();
        return;
      }
    }

    AnalyticsManager.instance.LogEvent("ad_failed");
    AnalyticsManager.instance.LogEvent("ad_watched", "reward_type", "fail");
    GameController.instance._uiIngame.uiMessageNoVideo.Show();
  }

  /// <summary>
  /// Called from the AdMob earned-reward callback. Only the time-warp and creature rewards consume
  /// one of the limited reward videos, through MinusVideo. Resetting the type to none afterwards
  /// makes a repeated call hit the default case and grant nothing, though it still logs an
  /// ad_watched event.
  /// </summary>
  public void GetReward()
  {
    ResetTimer();
    switch (_rewardType)
    {
      case RewardType.incomeX2:
        GameController.instance._dataManager.boostX2Cooldown = 7200;
        GameController.instance._uiIngame.uiBoostX2.SetActive(true);
        GameController.instance._uiIngame.RefreshCoinsPSValue();
        break;
      case RewardType.warpAD:
        // The boost time is multiplied by 60 before it is passed to Timewarp; for example, 30
        // becomes 1800.
        GameController.instance.Timewarp(GameController.instance._uiIngame.uiBoosts.boostTimeWarpADtime * 60);
        MinusVideo();
        break;
      case RewardType.creature:
        GameController.instance.SpawnCreatureAtRandomPos(_rewardLevel, -1, PersistentDataManager.Instance.currentBranch);
        MinusVideo();
        break;
      case RewardType.pigX2:
        GameController.instance.AddCoinsNoMults(_rewardValue);
        break;
      case RewardType.gems:
        GameController.instance.AddGems(_rewardValue);
        break;
      case RewardType.coins:
        GameController.instance.AddCoinsNoMults(_rewardValue);
        break;
      case RewardType.merger:
        GameController.instance.StartMerger();
        break;
      default:
        break;
    }
    AnalyticsManager.instance.LogEvent("ad_watched", "reward_type", _rewardType.ToString());
    _rewardType = RewardType.none;
    _rewardValue = 0;
  }

  public void ResetTimer()
  {
    adGCDTimer = adGCD;
  }

  /// <summary>
  /// Lowers the remaining reward video count. At zero or below it is pinned at 0 and the reward
  /// video cooldown is set to REWARD_COOLDOWN; for example, 1 left becomes 0 and starts the
  /// cooldown.
  /// </summary>
  void MinusVideo()
  {
    GameController.instance._dataManager.rewardVideosLeft--;
    if (GameController.instance._dataManager.rewardVideosLeft <= 0)
    {
      GameController.instance._dataManager.rewardVideosLeft = 0;
      GameController.instance._dataManager.rewardVideoCooldown = GameController.instance.REWARD_COOLDOWN;
    }
  }

  /// <summary>
  /// A negative result is snapped to zero, so the timer rests at 0 until ResetTimer is called.
  /// </summary>
  void Update()
  {
    if (adGCDTimer > 0)
      adGCDTimer -= Time.deltaTime;
    if (adGCDTimer < 0)
      adGCDTimer = 0;
  }
}
