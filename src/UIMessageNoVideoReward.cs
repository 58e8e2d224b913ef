/*
 * Lets the player collect an ad reward through the ad manager, then closes.
 */
using DG.Tweening;
using Evolution;
using UnityEngine;

public class UIMessageNoVideoReward : UIBaseWindow
{
    public void GetRewards()
    {
        AdManager.instance.GetReward();
        Hide();
    }
}
