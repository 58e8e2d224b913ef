/*
 * Routes game events to several analytics back ends from one persistent instance. Start links the
 * Facebook manager and initialises the Firebase, DevToDev and AppsFlyer wrappers. The
 * single-argument LogEvent goes straight to Firebase, while the other overloads forward only a
 * fixed set of event names, and ad_watched also goes to Facebook and Firebase. The nested Log
 * class holds static reporters for progression, resets, cheats, payments, login and gem spending,
 * reading player state from PersistentDataManager and GameController.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using Evolution;

public class AnalyticsManager : MonoBehaviour
{
  /// <summary>
  /// The wrappers are assigned in the scene and initialised in Start; fbAnalytics is looked up from
  /// FacebookManager.instance there rather than set in the Inspector.
  /// </summary>
  public FirebaseAnalytics firebaseAnalytics;
  public DevToDevAnalytics devtodevAnalytics;
  public AppsFlyerAnalytics appsflyerAnalytics;
  [HideInInspector] public FacebookManager fbAnalytics;

  public PlayerProperties playerProperties;

  public static AnalyticsManager instance;

  /// <summary>
  /// DontDestroyOnLoad runs before the duplicate check, so the first instance survives scene loads;
  /// a later copy is destroyed and leaves instance unchanged.
  /// </summary>
  private void Awake()
  {
    DontDestroyOnLoad(this);
    if (instance != null)
    {
      Destroy(gameObject);
      Debug.LogWarning("More than one Analytic manager in the scene");
    }
    else
    {
      instance = this;
    }
  }

  /// <summary>
  /// fbAnalytics must be set before any ad_watched event or payment is logged, since both of those
  /// paths call it.
  /// </summary>
  void Start()
  {
    fbAnalytics = FacebookManager.instance;
    firebaseAnalytics.Init();
    devtodevAnalytics.Init();
    appsflyerAnalytics.Init();
  }

  /// <summary>
  /// Sends the name alone to Firebase, with no filtering by name.
  /// </summary>
  public void LogEvent(string name)
  {
    Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
  }

  /// <summary>
  /// Only the tutorial name is forwarded, to DevToDev as a tutorial step with the given value; any
  /// other name is dropped.
  /// </summary>
  public void LogEvent(string name, int parameterValue)
  {
    if (name == "tutorial")
    {
      DevToDev.Analytics.Tutorial(parameterValue);
    }
  }

  /// <summary>
  /// Parameters are built on every call, but an event is sent only for ad_watched, purchase_pressed
  /// or boost_activated; other names are dropped. ad_watched goes to DevToDev, to Facebook's
  /// ad-watched event (which carries no parameter here) and to Firebase. AdManager sends it with
  /// reward_type set to the reward type name or to fail.
  /// </summary>
  public void LogEvent(string name, string parameterName, string parameterValue)
  {
    DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
    customEventParams.AddParam(parameterName, parameterValue);

    if (name == "ad_watched")
    {
      DevToDev.Analytics.CustomEvent(name, customEventParams);
      fbAnalytics.LogAdWatchedEvent();

      Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }
    if (name == "purchase_pressed")
    {
      DevToDev.Analytics.CustomEvent(name, customEventParams);
    }

    if(name == "boost_activated")
    {
      DevToDev.Analytics.CustomEvent(name, customEventParams);
    }
  }

  /// <summary>
  /// In this integer variant, only the three DNA vault names reach DevToDev, each as a custom event
  /// with its one parameter; any other name is dropped.
  /// </summary>
  public void LogEvent(string name, string parameterName, int parameterValue)
  {
    DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
    customEventParams.AddParam(parameterName, parameterValue);

    if (name == "DNAvault_pressed")
    {
      DevToDev.Analytics.CustomEvent(name, customEventParams);
    }
    if (name == "DNAvault_offer_pressed")
    {
      DevToDev.Analytics.CustomEvent(name, customEventParams);
    }
    if (name == "DNAvault_shop_pressed")
    {
      DevToDev.Analytics.CustomEvent(name, customEventParams);
    }
  }

  private void PreparePlayerProperties()
  {
    playerProperties.playerLevel = PersistentDataManager.Instance.evoMaxLevel;
    playerProperties.gemsFree = PersistentDataManager.Instance.gems;
    playerProperties.gemsPurchased = PersistentDataManager.Instance.gemsPurchased;
  }

  /// <summary>
  /// Static reporters that are called without an AnalyticsManager reference; only Payment goes
  /// through AnalyticsManager.instance, for the Facebook purchase event.
  /// </summary>
  public class Log
  {
    /// <summary>
    /// Reports a level-up to DevToDev with coin and gem balances, then a level_reached event with
    /// the play time. Firebase gets an evo_reached_ event named with the level, but only for levels
    /// 30, 36 and 42; for example, level 36 logs evo_reached_36 with time_played.
    /// </summary>
    public static void LevelReached(int lvl, float timePlayed)
    {
      string evoTimeName = "evo_reached_";
      evoTimeName += lvl.ToString();
      // Coins are clamped into int range (in double, where int.MaxValue is exact) because the
      // level-up call takes int values; larger balances report int.MaxValue.
      Dictionary<string, int> playerCoinsValues = new Dictionary<string, int>
        {
          { "coins", (int)System.Math.Clamp((double)PersistentDataManager.Instance.coins, 0, int.MaxValue) },
          { "gemsFree", PersistentDataManager.Instance.gems },
          { "gemsPurchased", PersistentDataManager.Instance.gemsPurchased }
        };
      DevToDev.Analytics.LevelUp(lvl, playerCoinsValues);

      DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
      customEventParams.AddParam("level", lvl);
      customEventParams.AddParam("time_played", (double)timePlayed);
      DevToDev.Analytics.CustomEvent("level_reached", customEventParams);

      if (lvl == 30 || lvl == 36 || lvl == 42)
      {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(evoTimeName, "time_played", (double)timePlayed);
      }
    }

    /// <summary>
    /// Sends the world number and play time to DevToDev only.
    /// </summary>
    public static void WorldReached(int worldNum, float timePlayed)
    {
      DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
      customEventParams.AddParam("world", worldNum);
      customEventParams.AddParam("time_played", (double)timePlayed);
      DevToDev.Analytics.CustomEvent("world_reached", customEventParams);
    }

    /// <summary>
    /// DevToDev receives all three counts; Firebase receives only the reset count.
    /// </summary>
    public static void WorldReset(int worldResets, int goldDNA, int goldDNAActive)
    {
      DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
      customEventParams.AddParam("world_resets", worldResets);
      customEventParams.AddParam("goldDNA", goldDNA);
      customEventParams.AddParam("goldDNAActive", goldDNAActive);
      DevToDev.Analytics.CustomEvent("world_reset", customEventParams);

      Firebase.Analytics.FirebaseAnalytics.LogEvent("world_reset", "world_resets", worldResets);
    }

    public static void CheatActivated()
    {
      DevToDev.Analytics.CustomEvent("cheat_activated");
    }

    /// <summary>
    /// Reports the cheated totals stored in PersistentDataManager, with coins converted to double
    /// for the parameter.
    /// </summary>
    public static void CheatUsed()
    {
      DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
      customEventParams.AddParam("coins_cheated", (double)PersistentDataManager.Instance.cheatedCoins);
      customEventParams.AddParam("gems_cheated", PersistentDataManager.Instance.cheatedGems);
      DevToDev.Analytics.CustomEvent("cheat_used", customEventParams);
    }

    /// <summary>
    /// Records the real payment in DevToDev, then a purchase_successful event carrying the purchase
    /// count, the player's max level and play time, and finally the Facebook purchase event.
    /// </summary>
    public static void Payment(string bundle_id, float price, string bundle_name, string currencyISOCode)
    {
      DevToDev.Analytics.RealPayment(bundle_id, price, bundle_name, currencyISOCode);

      DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
      customEventParams.AddParam("purchase_type", bundle_id);
      customEventParams.AddParam("purchase_number", GameController.instance._dataManager.purchaseLevel);
      customEventParams.AddParam("player_level", PersistentDataManager.Instance.evoMaxLevel);
      customEventParams.AddParam("time_played", (double)PersistentDataManager.Instance.timePlayed);
      DevToDev.Analytics.CustomEvent("purchase_successful", customEventParams);

      AnalyticsManager.instance.fbAnalytics.LogPurchaseSuccessful(bundle_id, price, currencyISOCode);
    }

    public static void FBLoginTry()
    {
      DevToDev.Analytics.CustomEvent("FBLogin_try");
    }

    public static void FBLoginSuccess()
    {
      DevToDev.Analytics.CustomEvent("FBLogin_success");
    }

    /// <summary>
    /// Gem spending is recorded twice in DevToDev: once as an in-app purchase of one item priced in
    /// gems, and once as a gems_spend custom event with the name and price.
    /// </summary>
    public static void GemsSpend(string purchaseName, int purchasePrice)
    {
      DevToDev.Analytics.InAppPurchase(purchaseName, "gems_spend", 1, purchasePrice, "gems");
      DevToDev.CustomEventParams customEventParams = new DevToDev.CustomEventParams();
      customEventParams.AddParam("purchase_name", purchaseName);
      customEventParams.AddParam("purchase_price", purchasePrice);
      DevToDev.Analytics.CustomEvent("gems_spend", customEventParams);
    }
  }

  /// <summary>
  /// Because this is a struct, the playerProperties field is changed in place, and a copy taken
  /// from it does not follow later changes.
  /// </summary>
  public struct PlayerProperties
  {
    public bool isFBLogged;
    public int playerLevel, gemsFree, gemsPurchased;
    public float timePlayed;
    public int worldResets, goldDNA, goldDNAActive;
    public int sessionsNumber;
    public int daysPlayed;
    public string installDate;
    public int purchaseLevel;
  }

}
