// Stand-in for the Facebook SDK (Facebook.Unity: FB, results, AccessToken): init succeeds, login signs in one local user (id 100000000000001, "Local Player"), "/me" answers that user's names; callbacks arrive at the next frame, app events are logged.
using System.Collections.Generic;
using CI.HttpClient.Core;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }

        public string RawResult { get; set; }

        public override string ToString()
        {
            return RawResult;
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public string UserId;
        public IEnumerable<string> Permissions;
    }

    public static class FB
    {
        const string LocalUserId = "100000000000001";

        public static bool IsInitialized;
        public static bool IsLoggedIn;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Debug.Log("[FB] Init");
            // onHideUnity is never called; the SDK calls it when its own views cover or uncover
            // the game.
            MainThreadDispatcher.NextFrame(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Every requested permission is granted with no login dialog, where the SDK shows one
            // and the user may cancel or decline some.
            var granted = new List<string>(permissions ?? new string[0]);
            Debug.Log("[FB] LogInWithReadPermissions " + string.Join(",", granted) + ": signed in as " + LocalUserId);
            MainThreadDispatcher.NextFrame(() =>
            {
                IsLoggedIn = true;
                AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalUserId, Permissions = granted };
                callback?.Invoke(new Result { RawResult = "{\"user_id\":\"" + LocalUserId + "\",\"granted_permissions\":\"" + string.Join(",", granted) + "\"}" });
            });
        }

        // Test hook as in the SDK: forgets the signed-in user (IsInitialized stays, as for the app's lifetime).
        public static void LogOut()
        {
            Debug.Log("[FB] LogOut");
            IsLoggedIn = false;
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            // The method is ignored and any query starting with /me, such as /me/friends, gets the
            // same fixed names, where the Graph API answers each path on its own.
            string error = query.StartsWith("/me") ? null : "The stand-in answers only /me";
            string raw = error == null
                ? "{\"first_name\":\"Local\",\"last_name\":\"Player\",\"id\":\"" + LocalUserId + "\"}"
                : "{\"error\":{\"message\":\"" + error + "\"}}";
            Debug.Log("[FB] API " + method + " " + query + " -> " + raw);
            MainThreadDispatcher.NextFrame(() => callback?.Invoke(new Result { RawResult = raw, Error = error }));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("[FB] LogAppEvent " + logEvent + (valueToSum.HasValue ? " valueToSum=" + valueToSum.Value : ""));
        }

        public static void LogPurchase(float logPurchase, string currency = null)
        {
            Debug.Log("[FB] LogPurchase " + logPurchase + " " + currency);
        }
    }
}
