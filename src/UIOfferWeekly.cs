/*
 * Fills the weekly offer window with its price, gem amount, a formatted bonus note and the
 * highest-level creature sprite. The buy button logs the event, hides the window and starts the
 * weekly purchase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIOfferWeekly : UIBaseWindow
{

	public Text offerValueText;
	public Text buyButtonText;
	public Text x2InfoText;
	public Image[] evoImages;

	public override void OnEnable()
	{
		string price = InAppManager.Instance.GetProductLocalizedPriceString(InAppManager.Instance.offerWeekly.productName);
		offerValueText.text = "+" + InAppManager.Instance.offerWeekly.gemValue.ToString();
		buyButtonText.text = price;
		// The localized note's placeholder is filled with 24.
		x2InfoText.text = string.Format(Evolution.Localizator.GetLoc("offer_weekly_x2_info"), 24);

		foreach (Image im in evoImages)
		{
			// The base sprite is set first and then replaced by the culture or war sprite whenever
			// that branch is active. Unlike SetImage, this does not check for levels above 30.
			im.sprite = GameController.instance._uiIngame.uiNewEvo.evoImages[PersistentDataManager.Instance.evoMaxLevel - 1];
			if (PersistentDataManager.Instance.currentBranch == BranchType.culture)
			{
				im.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesCulture[PersistentDataManager.Instance.evoMaxLevel - 1];
			}
			if (PersistentDataManager.Instance.currentBranch == BranchType.war)
			{
				im.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesWar[PersistentDataManager.Instance.evoMaxLevel - 1];
			}
		}

		base.OnEnable();
	}

	public void OnBuyButtonPressed()
	{
		AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "offer_weekly");
		// The window hides before the purchase call, so it is already closed whatever the purchase
		// outcome.
		Hide();
		InAppManager.Instance.BuyOfferWeekly();
	}
}
