/*
 * Base shop row for one upgrade, bought with coins or, through OnBuyGemsPressed, with gems.
 * Non-epic prices are cut by a percentage equal to upgradeCost × upgradeCostStep, computed the
 * same way in OnBuyPressed and RefreshWidget. ApplyUpgrade and RefreshWidget are virtual; the base
 * versions record quest progress, save, and redraw the price, the button and the completion state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuyUpgradeWidget : MonoBehaviour
{
    public Text nameText;
    public Text quantityText;
    public Text infoText;
    public Button buyButton;
    public GameObject upgradeCompleteImage;
    public Text upgradePriceText;
    public Text effectText;
	public Image progressImage;
	public GameObject lockerFrame;
    public float upgradePrice;
    public bool upgradeComplete;
    public bool isEpic;
    public int upgradePurchased;
    public float[] price;

    public void OnBuyPressed()
    {
        float upgradePrice_ = upgradePrice;
        if (!isEpic)
        {
            // E.g. a price of 1000 with upgradeCost 2 and upgradeCostStep 5 costs 1000 − 1000 × 10
            // / 100 = 900.
            upgradePrice_ -= upgradePrice_ * GameController.instance._dataManager.upgradesData.upgradeCost * GameController.instance._dataManager.upgradesData.upgradeCostStep / 100;
        }
        // With too few coins nothing happens and no message is shown.
        if (GameController.instance._dataManager.coins >= upgradePrice_)
        {
            GameController.instance.AddCoins(-upgradePrice_);
            GameController.instance._uiIngame.RefreshCoinsValue();
            ApplyUpgrade();
        }
    }

    public void OnBuyGemsPressed()
    {
        // Gem payment uses the full price without the discount, truncated to int when spent.
        if (GameController.instance._dataManager.GemsTotal >= upgradePrice)
        {
            GameController.instance._dataManager.GemsSpend((int)upgradePrice);
            GameController.instance._uiIngame.RefreshGemsValue();
            ApplyUpgrade();
        }
        else
        {
            GameController.instance._uiIngame.uiMessageNoGems.Show();
        }
    }

    public virtual void ApplyUpgrade()
    {
        if (isEpic)
        {
            // Epic upgrades count toward both the epic and the general counters.
            PersistentDataManager.Instance.questData.upgradesEpicPurchased++;
            PersistentDataManager.Instance.questData.upgradesPurchased++;
            QuestManager.instance.RefreshValues();
        }
        else
        {
            PersistentDataManager.Instance.questData.upgradesPurchased++;
            QuestManager.instance.RefreshValues();
        }

        PersistentDataManager.Instance.Save();
        RefreshWidget();
    }

	public virtual void RefreshWidget()
	{
        float upgradePrice_ = upgradePrice;
        if (!isEpic)
        {
            upgradePrice_ -= upgradePrice_ * GameController.instance._dataManager.upgradesData.upgradeCost * GameController.instance._dataManager.upgradesData.upgradeCostStep / 100;
        }

        upgradePriceText.text = Evolution.Utils.RoundNumber(upgradePrice_);

        // Epic rows compare the price just computed against gems, others against coins.
        buyButton.interactable = (isEpic ? GameController.instance._dataManager.GemsTotal : GameController.instance._dataManager.coins) >= upgradePrice_;
        // A completed upgrade hides the buy button and shows the completion image instead.
        buyButton.gameObject.SetActive(upgradeComplete == false);
        upgradeCompleteImage.SetActive(upgradeComplete);
    }
}
