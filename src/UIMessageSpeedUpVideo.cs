/*
 * Starts the reward-video button widget each time the window is enabled; the speed-up button only
 * closes the window.
 */
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageSpeedUpVideo : UIBaseWindow
{
    public RewardVideoButtonWidget rewardWidget;
    public Text videosNumText;

    public override void OnEnable()
    {
        rewardWidget.OnStart();
    }

    public void OnSpeedUpClicked()
    {
        Hide();
    }
}
