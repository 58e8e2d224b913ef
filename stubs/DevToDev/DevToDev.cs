// Stand-in for the devtodev analytics SDK (DevToDev.Analytics, CustomEventParams): logs each call it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public class CustomEventParams
    {
        readonly List<string> pairs = new List<string>();

        public void AddParam(string key, string value)
        {
            pairs.Add(key + "=" + value);
        }

        public void AddParam(string key, int value)
        {
            pairs.Add(key + "=" + value);
        }

        public void AddParam(string key, double value)
        {
            pairs.Add(key + "=" + value);
        }

        public override string ToString()
        {
            return string.Join(" ", pairs);
        }
    }

    public static class Analytics
    {
        public static string UserId
        {
            // A fixed id here, where the SDK answers the id it keeps for this user.
            get { return "local-devtodev-user"; }
        }

        public static void Initialize(string appKey, string secretKey)
        {
            // secretKey is ignored and nothing is sent, where the SDK would start reporting to its
            // servers.
            Debug.Log("[DevToDev] Initialize " + appKey);
        }

        public static void Tutorial(int step)
        {
            Debug.Log("[DevToDev] Tutorial " + step);
        }

        public static void CustomEvent(string eventName)
        {
            Debug.Log("[DevToDev] CustomEvent " + eventName);
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            Debug.Log("[DevToDev] CustomEvent " + eventName + " " + eventParams);
        }

        public static void LevelUp(int level, Dictionary<string, int> resources)
        {
            Debug.Log("[DevToDev] LevelUp " + level + " " + string.Join(" ", resources.Select(r => r.Key + "=" + r.Value)));
        }

        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            Debug.Log("[DevToDev] RealPayment " + paymentId + " " + inAppPrice + " " + inAppCurrencyISOCode + " (" + inAppName + ")");
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            Debug.Log("[DevToDev] InAppPurchase " + purchaseId + " " + purchaseType + " x" + purchaseAmount + " " + purchasePrice + " " + purchaseCurrency);
        }
    }
}
