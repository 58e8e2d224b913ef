/*
 * Offers to double the coins earned, either through a rewarded video or by paying gemPrice gems.
 * Init must run first because it stores the amount both paths pay out. Every close passes through
 * the Hide override, which reopens the quest window when its button is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPig : UIBaseWindow
{
	public int gemPrice;
	public Text coinsEarnedText;
	public Text gemPriceText;

	private float coinsEarned;

	public void Init(float moneyEarned)
	{
		coinsEarned = moneyEarned;
		coinsEarnedText.text = " " + Evolution.Utils.RoundNumber(moneyEarned);
		gemPriceText.text = gemPrice.ToString();
		Show();
	}

	/// <summary>
	/// The reward type and amount go to AdManager before the video is requested, so they are in
	/// place when the ad grants its reward.
	/// </summary>
	public void OnX2Pressed()
	{
		PrepareRewards();
		AdManager.instance.ShowRewardedVideo();
		Hide();
	}

	public void OnX2GemsPressed()
	{
		// Without enough gems the no-gems message opens instead; the window hides in both cases.
		if (PersistentDataManager.Instance.GemsTotal >= gemPrice)
		{
			PersistentDataManager.Instance.GemsSpend(gemPrice);
			AnalyticsManager.Log.GemsSpend("pigX2", gemPrice);
			GameController.instance._uiIngame.RefreshGemsValue();
			// Pays the earned amount once more, without multipliers, which gives the doubling.
			GameController.instance.AddCoinsNoMults(coinsEarned);
		}
		else
		{
			GameController.instance._uiIngame.uiMessageNoGems.Show();
		}
		
		Hide();
	}

	public override void Hide()
	{
		if (GameController.instance._uiIngame.questButton.activeSelf)
		{
			GameController.instance._uiIngame.ShowQuestWindow();
		}
		base.Hide();
	}

	void PrepareRewards()
	{
		AdManager.instance._rewardType = RewardType.pigX2;
		AdManager.instance._rewardValue = coinsEarned;
	}

}
