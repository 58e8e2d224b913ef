/*
 * Offers two ways to speed up the merger: paying gemPrice gems or watching a rewarded video. The
 * window hides after either choice. It also hides when gems fall short, in which case the no-gems
 * message opens instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMergerSpeedup: UIBaseWindow
{
    public int gemPrice;
    public Text gemPriceText;

    public void OnSpeedupGemsPressed()
    {
        if (PersistentDataManager.Instance.GemsTotal >= gemPrice)
        {
            PersistentDataManager.Instance.GemsSpend(gemPrice);
            GameController.instance._uiIngame.RefreshGemsValue();
            AnalyticsManager.Log.GemsSpend("mergerSpeedup", gemPrice);
            GameController.instance.StartMerger();
        }
        else
        {
            GameController.instance._uiIngame.uiMessageNoGems.Show();
        }
        Hide();
    }

    public void OnSpeedupAdPressed()
    {
        // The reward type is set before the video is requested, so it is already in place when the
        // ad manager grants the reward.
        PrepareRewards();
        AdManager.instance.ShowRewardedVideo();
        Hide();
    }

    private void PrepareRewards()
    {
        AdManager.instance._rewardType = RewardType.merger;
    }
}
