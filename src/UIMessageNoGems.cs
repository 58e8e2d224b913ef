/*
 * Shown when the player lacks gems; it offers to buy the DNA vault and shows the vault's stored
 * gems and store price. The buy button works only while the vault holds more than zero.
 */
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageNoGems: UIBaseWindow
{
    public Button boostDNAButton;
    public Text boostDNAValue;
    public Text boostDNAPriceText;


    public override void OnEnable()
    {
        string tempPrice = InAppManager.Instance.GetProductLocalizedPriceString(InAppManager.productDNABank);
        // An empty price string leaves the text already set in the scene in place.
        if (tempPrice != string.Empty)
        {
            boostDNAPriceText.text = tempPrice;
        }

        RefreshButtonsState();

        base.OnEnable();
    }

    private void RefreshButtonsState()
    {
        boostDNAButton.interactable = GameController.instance._dataManager.dnaBankValue > 0;
        boostDNAValue.text = "+" + GameController.instance._dataManager.dnaBankValue;
    }

    public void OnDNABankPressed()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "dna_bank");
        // The vault value is rounded up for the event, so 7.2 is logged as 8.
        AnalyticsManager.instance.LogEvent("DNAvault_offer_pressed", "gems_in_vault", Mathf.CeilToInt(GameController.instance._dataManager.dnaBankValue));
        Hide();

        InAppManager.Instance.BuyDNABank();
    }

}
