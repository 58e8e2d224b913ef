/*
 * Keeps one persistent Facebook SDK wrapper across scenes. Awake initializes or activates the SDK,
 * and InitCallback restores the saved login state. InitiateFBLogin asks for read permissions. On
 * success, OnLoggedIn saves the user id, requests the name fields and asks the game server for a
 * save under that id. The remaining methods report ad views and purchases as Facebook app events.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;
using CI.HttpClient;
using UnityEngine.SceneManagement;

public class FacebookManager : MonoBehaviour
{
    public bool isInitialized;
    public bool isLoggedIn;
    public string userId;
    public string userName;
    public static FacebookManager instance;
    private void Awake()
    {
        // The object is marked persistent before the duplicate check; a later instance destroys
        // its own object, which leaves the first one as instance.
        DontDestroyOnLoad(this);
        if (instance != null)
        {
            Destroy(gameObject);
            Debug.LogWarning("More than one FB manager in the scene");
            return;
        }
        else
        {
            instance = this;
        }

        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            isInitialized = FB.IsInitialized;
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            isInitialized = FB.IsInitialized;
            FB.ActivateApp();
            // Continue with Facebook SDK
            if (PersistentDataManager.Instance.FBInfo.isLoggedIn)
            {
                isLoggedIn = PersistentDataManager.Instance.FBInfo.isLoggedIn;
                userId = PersistentDataManager.Instance.FBInfo.userId;
            }
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }


    public void InitiateFBLogin()
    {
        if (FB.IsLoggedIn) return;

        AnalyticsManager.Log.FBLoginTry();

        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }


    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            
            OnLoggedIn();
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    void OnLoggedIn()
    { 
        isLoggedIn = FB.IsLoggedIn;
        PersistentDataManager.Instance.FBInfo.isLoggedIn = true;
        AnalyticsManager.Log.FBLoginSuccess();
        var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
        userId = aToken.UserId;
        PersistentDataManager.Instance.FBInfo.userId = userId;
        foreach (string perm in aToken.Permissions)
        {
            Debug.Log(perm);
        }

        FB.API("/me?fields=first_name,last_name", HttpMethod.GET, NameCallBack);
        CheckRemoteSave();
    }
    void NameCallBack(IResult result)
    {
        Debug.Log(result.ToString());
        if (!string.IsNullOrEmpty(result.Error))
        {
            return;
        }
        // The raw JSON is parsed into a dictionary, and first_name and last_name are read from it
        // directly.
        var jsonData = Facebook.MiniJSON.Json.Deserialize(result.RawResult.ToString()) as Dictionary<string, object>;
        Debug.Log(jsonData);
        userName = jsonData["first_name"].ToString();
        PersistentDataManager.Instance.FBInfo.firstName = jsonData["first_name"].ToString();
        PersistentDataManager.Instance.FBInfo.lastName = jsonData["last_name"].ToString();
    }
    void CheckRemoteSave()
    {
        var client = new HttpClient();
        // A successful response with content means the server holds data for this user. In that
        // case skipRemoteSave is set and the SceneLoader scene is loaded, so loading starts over.
        client.Get(new Uri(PersistentDataManager.serverUrl + "?user_id=" + userId), HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.IsSuccessStatusCode && r.HasContent)
            {
                PersistentDataManager.Instance.skipRemoteSave = true;
                SceneManager.LoadScene("SceneLoader");
            }
        });
    }

    public void LogAdWatchedEvent()
    {        
        // One watched ad logs three events.
        FB.LogAppEvent("ad_watched");
        FB.LogAppEvent("Mobile App Credit Spend");
        FB.LogAppEvent("Mobile App Purchase");
    }
    /// <summary>
    /// Maps the bundle id to a token count that is sent as the event's valueToSum; unknown ids send
    /// 0. The price and currency are passed to the purchase event as given.
    /// </summary>
    public void LogPurchaseSuccessful(string bundle_id, float itemPrice, string currency)
    {
        int bundleTokens = 0;
        switch (bundle_id)
        {
            case "goe_dc_gem_bundle_1":
                bundleTokens = 49;
                break;
            case "goe_dc_gem_bundle_2":
                bundleTokens = 99;
                break;
            case "goe_dc_gem_bundle_3":
                bundleTokens = 199;
                break;
            case "goe_dc_gem_bundle_4":
                bundleTokens = 379;
                break;
            case "goe_dc_gem_bundle_5":
                bundleTokens = 790;
                break;
            case "goe_dc_starter_bundle":
                bundleTokens = 49;
                break;
            case "goe_dc_weekly_offer_bundle":
                bundleTokens = 299;
                break;
            case "goe_break_dna_bank":
                bundleTokens = 199;
                break;
            default:
                break;
        }
        FB.LogAppEvent("purchase_successful", valueToSum: bundleTokens);
        FB.LogPurchase(itemPrice, currency);
    }
}
