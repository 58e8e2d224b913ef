/*
 * Shows a caption and message passed in by the caller, then opens the window.
 */
using System;
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageUpgradeInfo : UIBaseWindow
{
    public Text captionText;
    public Text infoText;

    public void Init(String caption, String message)
    {
        captionText.text = caption;
        infoText.text = message;
        Show();
    }
}
