/*
 * Starts the DevToDev analytics SDK with an app key and a secret key; GetID reads the user id the
 * SDK reports and caches it in userID.
 */
using UnityEngine;

public class DevToDevAnalytics : MonoBehaviour
{
    public string userID;

    public void Init()
	{
        string appKey = "YOUR_DEVTODEV_APP_KEY";
        string secretKey = "YOUR_DEVTODEV_SECRET_KEY";
        DevToDev.Analytics.Initialize(appKey, secretKey);
    }

    public string GetID()
    {
        userID = DevToDev.Analytics.UserId;
        return userID;
    }
}
