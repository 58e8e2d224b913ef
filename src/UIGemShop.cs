/*
 * Fills the gem-shop window with localized prices and bonus-adjusted gem amounts, and sends each
 * buy button to the in-app manager. Prices and amounts are refreshed on Start and again in
 * OnEnable. OnEnable also shows the purchase level as text and as a fill bar. Every buy handler
 * follows the same order: log a "purchase_pressed" analytics event, hide this window, then start
 * the purchase.
 */
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIGemShop : UIBaseWindow
{
    public GameObject shopContainer;
    public Text levelCurrentText;
    public Image levelProgressImage;
    public UIShopItem[] shopItems;

    private void Start()
    {
        UpdateInAppState();
    }

    public override void OnEnable()
    {
        levelCurrentText.text = string.Format(Localizator.GetLoc("bank_level_current"), GameController.instance._dataManager.purchaseLevel);
        // The fill grows by a third per purchase level, so level 3 gives 0.99, which is nearly
        // full.
        levelProgressImage.fillAmount = 0.33f * GameController.instance._dataManager.purchaseLevel;
        UpdateInAppState();
        base.OnEnable();
    }

    private void UpdateInAppState()
    {
        for (int i = 0; i < shopItems.Length; i++)
        {
            // The price lookup uses the item's 1-based bundleId, so bundleId 1 reads products[0].
            string price = InAppManager.Instance.GetProductLocalizedPriceString(InAppManager.Instance.products[shopItems[i].bundleId - 1].productName);
            shopItems[i].priceGem.text = price;

            // The bonus is a percentage taken from purchaseLevelMult at index purchaseLevel - 1,
            // so purchaseLevel must be at least 1. For example, gemValue 100 with a multiplier of
            // 20 gives a bonus of 20 and a shown value of 120. The int cast drops any fractional
            // gems.
            int bonus = (int)(InAppManager.Instance.products[i].gemValue * (InAppManager.Instance.purchaseLevelMult[GameController.instance._dataManager.purchaseLevel - 1] / 100f));
            shopItems[i].valueGem.text = (InAppManager.Instance.products[i].gemValue + bonus).ToString();
            shopItems[i].bonusGem.text = bonus.ToString();

            // Rebuilds the layout of the row holding the bonus text at once, so it resizes to the
            // new strings in this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(shopItems[i].bonusGem.transform.parent.GetComponent<RectTransform>());
        }
    }

    public void Buy_Bundle_1()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "bundle_1");
        Hide();
        InAppManager.Instance.BuyGemBundle1();
    }

    public void Buy_Bundle_2()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "bundle_2");
        Hide();
        InAppManager.Instance.BuyGemBundle2();
    }

    public void Buy_Bundle_3()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "bundle_3");
        Hide();
        InAppManager.Instance.BuyGemBundle3();
    }

    public void Buy_Bundle_4()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "bundle_4");
        Hide();
        InAppManager.Instance.BuyGemBundle4();
    }

    public void Buy_Bundle_5()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "bundle_5");
        Hide();
        // Index 4 is zero-based; this is the same call that Buy_Bundle(5) makes.
        InAppManager.Instance.BuyGemBundle(4);
    }

    public void Buy_Bundle(int bundleId)
    {
        // Takes a 1-based id: Buy_Bundle(2) logs "bundle_2" and buys index 1.
        string bundleName = "bundle_" + bundleId;
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", bundleName);
        Hide();
        InAppManager.Instance.BuyGemBundle(bundleId - 1);
    }

    public void Buy_Bundle_LimitedOffer()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "bundle_limitedoffer_1500");
        Hide();
        InAppManager.Instance.BuyLimitedOffer1500();
    }

    public void Buy_Bundle_GemVault()
    {
        AnalyticsManager.instance.LogEvent("purchase_pressed", "bundle_id", "dna_bank");
        // Rounds the vault value up for the analytics event, so 12.3 is logged as 13.
        AnalyticsManager.instance.LogEvent("DNAvault_shop_pressed", "gems_in_vault", Mathf.CeilToInt(GameController.instance._dataManager.dnaBankValue));
        Hide();
        InAppManager.Instance.BuyDNABank();
    }
}
