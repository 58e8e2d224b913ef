/*
 * Fills the starter offer window when it is enabled, using the localized store price and the gem
 * amount from the offer config. It shows the sprite for the player's highest creature level. The
 * buy button logs an analytics event, hides the window and starts the purchase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIOfferStarter : UIBaseWindow
{

	public Text offerValueText;
	public Text buyButtonText;
	public Image[] evoImages;

	public override void OnEnable()
	{
		string price = InAppManager.Instance.GetProductLocalizedPriceString(InAppManager.Instance.offerStarter.productName);
		offerValueText.text = "+" + InAppManager.Instance.offerStarter.gemValue.ToString();
		buyButtonText.text = price;

		foreach(Image im in evoImages)
        {
			// Levels start at 1, so the sprite index is evoMaxLevel minus one. Only the base array
			// is used here, with no branch variant.
			im.sprite = GameController.instance._uiIngame.uiNewEvo.evoImages[PersistentDataManager.Instance.evoMaxLevel - 1];
		}
			
		base.OnEnable();
	}

	public void OnBuyButtonPressed()
	{
		AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "offer_starter");
		Hide();
		InAppManager.Instance.BuyOfferStarter();
	}
}
