/*
 * Asks the player to rate the app. Rating opens the store page built from the app identifier.
 * Rating or declining sets isRateUs, which UINewEra.CloseWindow also reads, while "later" only
 * closes the window.
 */
using System;
using DG.Tweening;
using Evolution;
using UnityEngine;

public class UIMessageRateUs : UIBaseWindow
{

    private const string AndroidRatingURI = "http://play.google.com/store/apps/details?id={0}";
    string url;

    public void OnRateClick()
    {
        // Formats the app's identifier into the store page address.
        url = string.Format(AndroidRatingURI, Application.identifier);
        if (!String.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
            GameController.instance._dataManager.isRateUs = true;
        }
        else
        {
            Debug.LogWarning("Unable to open URL");
        }

        Hide();
    }

    public void OnDeclineClick()
    {
        GameController.instance._dataManager.isRateUs = true;
        Hide();
    }

    public void OnLaterClick()
    {
        Hide();
    }
}
