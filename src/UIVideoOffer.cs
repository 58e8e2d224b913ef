/*
 * Offers one rewarded video for either coins or gems, chosen at random each time Init runs, and
 * shows the matching frame. Accepting stores the reward on AdManager, logs the ad event, closes
 * the window and then asks AdManager to play the video. Declining only closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVideoOffer : UIBaseWindow {

    public GameObject frameGems;
    public GameObject frameCoins;
    public Text coinsText;

    RewardType rewardType;
    float rewardValue;

    public void Init()
    {
        frameGems.SetActive(false);
        frameCoins.SetActive(false);

        // Random.Range with int arguments never returns the upper bound, so this yields 0 or 1 and
        // each reward type has even odds.
        if (Random.Range(0,2)>0)
        {
            //Coins
            rewardType = RewardType.coins;
            // Five minutes of current income: a coinsPS of 10 gives 10 × 60 × 5 = 3000 coins.
            rewardValue = GameController.instance._dataManager.coinsPS * 60.0f * 5.0f;
            coinsText.text = "+ " + Evolution.Utils.RoundNumber(rewardValue);
            frameCoins.SetActive(true);     
                 
        }else{
            rewardType = RewardType.gems;
            rewardValue = 5.0f;
            frameGems.SetActive(true);
        }

        Show();
    }

    public void OnNoPressed()
    {
        CloseWindow();
    }

    public void OnYesPressed()
    {
        // The reward is placed on AdManager before the video is requested.
        PrepareRewards();
        if (rewardType == RewardType.gems)
        {
            AnalyticsManager.instance.LogEvent("ad_watched", "reward_type", RewardType.gems.ToString());
        }
        else
        {
            AnalyticsManager.instance.LogEvent("ad_watched", "reward_type", RewardType.coins.ToString());
        }
        CloseWindow();
        AdManager.instance.ShowRewardedVideo();
    }

    void PrepareRewards()
    {
        AdManager.instance._rewardType = rewardType;
        AdManager.instance._rewardValue = rewardValue;
    }

    void CloseWindow()
    {
        // Hides the in-game offer button too, so it goes away after either answer.
        GameController.instance._uiIngame.uiVideoOfferButton.SetActive(false);
        Hide();
    }
}
