/*
 * Drives the boosts window: a rewarded-ad income doubler, a paid gem-vault purchase, a rewarded-ad
 * time warp, and one- and eight-hour time warps bought with gems. Each button handler closes the
 * window and passes the work to the ad, in-app or GameController singletons. It then reruns
 * RefreshButtonsState to update which buttons can be pressed and what the labels say. Update
 * redraws the x2 label every frame from the shared cooldown that UIBoostX2 counts down.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using Evolution;

public class UIBoosts : UIBaseWindow
{
	public Button boostX2Button;
	public Text boostX2PriceText;
	public Text boostX2InfoText;
	public Button boostDNAButton;
	public Text boostDNAValue;
	/// <summary>
	/// Last value shown by the vault counter, kept across refreshes so each tween starts from what
	/// is currently on screen.
	/// </summary>
	private int boostDNAValueTween;
	public Text boostDNAPriceText;
	public GameObject boostDNANewIco;
	public Text boostTimeWarpADtext;
	public int boostTimeWarpADtime;
	public int warp1HCost;
	public Text warp1HCostText;
	public int warp8HCost;
	public Text warp8HCostText;

	public override void OnEnable()
	{
		// A non-empty store price replaces the label text; an empty string leaves the text the
		// label already has.
		string iAPCost = InAppManager.Instance.GetProductLocalizedPriceString(InAppManager.productDNABank);
		 if (iAPCost != String.Empty) {
		 	boostDNAPriceText.text = iAPCost;
		 }

		RefreshButtonsState();
		base.OnEnable();
	}

	void Update()
	{
		// Zero or less means no boost is running, so the label offers the ad; otherwise it shows
		// the time left.
		if (GameController.instance._dataManager.boostX2Cooldown <= 0) {
			boostX2PriceText.text = Localizator.GetLoc("ui_boost_watch_ad");
		}
		else {
			boostX2PriceText.text = Localizator.GetLoc("ui_boost_x2active")+":\n "+ Utils.SecondsToTimeFormatHMS(GameController.instance._dataManager.boostX2Cooldown);
		}
	}

	public void OnX2BoostPressed()
	{
		// The reward type is stored on the shared AdManager before the video is requested.
		AdManager.instance._rewardType = RewardType.incomeX2;
		AdManager.instance.ShowRewardedVideo();
		Hide();
		RefreshButtonsState();

        // Ad, warp and gem-warp handlers each bump the quest counter of boosts used and ask
        // QuestManager to recompute progress.
        PersistentDataManager.Instance.questData.boostsUsed++;
        QuestManager.instance.RefreshValues();
    }

	public void OnDNABankPressed()
	{
		AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "dna_bank");
		AnalyticsManager.instance.LogEvent("DNAvault_pressed", "gems_in_vault", Mathf.CeilToInt(GameController.instance._dataManager.dnaBankValue));
		boostDNANewIco.SetActive(false);
		Hide();
		InAppManager.Instance.BuyDNABank();

		RefreshButtonsState();
	}

    public void OnTimewarpADPressed()
    {
		AdManager.instance._rewardType = RewardType.warpAD;
		AdManager.instance.ShowRewardedVideo();
		Hide();
		RefreshButtonsState();

		PersistentDataManager.Instance.questData.boostsUsed++;
        QuestManager.instance.RefreshValues();
    }

	public void OnTimewarp1HPressed()
	{
		Hide();
		// Gems are checked and spent first; only then is one hour (3600 s) of progress applied.
		if (GameController.instance._dataManager.GemsTotal >= warp1HCost)
		{
			GameController.instance._dataManager.GemsSpend(warp1HCost);
			GameController.instance._uiIngame.RefreshGemsValue();
			AnalyticsManager.instance.LogEvent("boost_activated", "boost_type", "Timewarp_1H");
			WarpTime(3600);
        }
		else
        {
			GameController.instance._uiIngame.uiMessageNoGems.Show();
		}

		PersistentDataManager.Instance.questData.boostsUsed++;
		QuestManager.instance.RefreshValues();
	}

	public void OnTimewarp8HPressed()
	{
		Hide();
		if (GameController.instance._dataManager.GemsTotal >= warp8HCost)
		{
			GameController.instance._dataManager.GemsSpend(warp8HCost);
			GameController.instance._uiIngame.RefreshGemsValue();
			AnalyticsManager.instance.LogEvent("boost_activated", "boost_type", "Timewarp_8H");
			// 28800 s is eight hours of progress.
			WarpTime(28800);
		}
		else
		{
			GameController.instance._uiIngame.uiMessageNoGems.Show();
		}

		PersistentDataManager.Instance.questData.boostsUsed++;
		QuestManager.instance.RefreshValues();
	}

	private void WarpTime(float timeInSeconds)
	{
		GameController.instance.Timewarp(timeInSeconds);
		RefreshButtonsState();
	}

	private void RefreshButtonsState()
	{
		boostX2InfoText.text = string.Format(Localizator.GetLoc("ui_boost_desc"), "2");
		// The x2 button stays locked while a boost is still counting down; the vault button needs
		// a positive balance.
		boostX2Button.interactable = GameController.instance._dataManager.boostX2Cooldown <= 0f;
		boostDNAButton.interactable = GameController.instance._dataManager.dnaBankValue > 0;

		// Animates the counter over 1.5 s from the last shown value to the vault balance truncated
		// to int, e.g. from 40 to 99 when the balance is 99.7. The label is rewritten on each step
		// and once more on completion, so it ends on the exact target.
		DOTween.To(() => boostDNAValueTween, x => boostDNAValueTween = x, (int)GameController.instance._dataManager.dnaBankValue, 1.5f).OnUpdate(RefreshDNAValue).OnComplete(RefreshDNAValue);

		boostTimeWarpADtext.text = string.Format(Localizator.GetLoc("ui_boost_warpAD"), boostTimeWarpADtime);

		warp1HCostText.text = warp1HCost.ToString();
		warp8HCostText.text = warp8HCost.ToString();
	}

	private void RefreshDNAValue()
	{
		boostDNAValue.text = "+" + boostDNAValueTween.ToString();
	}

	public void OnHide()
	{
		// Closing the window this way also clears the vault's new marker.
		boostDNANewIco.SetActive(false);
		Hide();
	}
}
