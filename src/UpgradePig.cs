/*
 * Provides the shop entry for the piggy bank upgrade, stored in piggyBank, with six default
 * prices. Refresh picks the next price from the level or marks completion, and formats the
 * accumulated time as text. ApplyUpgrade increments the level before the base apply. ShowInfo
 * opens the info message for this upgrade.
 */
using Evolution;

public class UpgradePig : UIBuyUpgradeWidget
{

    public override void RefreshWidget()
    {
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 5000.0f, 100000f, 25000000f, 500000000f, 15000000000f, 500000000000f };
        }

        if (GameController.instance._dataManager.upgradesData.piggyBank >= price.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.piggyBank];
        }

        nameText.text = Localizator.GetLoc("up_piggy");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.piggyBank.ToString();
        // Each level adds 1800 seconds, which is the 30 minutes passed to the description.
        infoText.text = string.Format(Localizator.GetLoc("up_piggy_desc"), "30");
        // Level 3 gives 3 × 1800 = 5400 seconds, formatted by SecondsToTimeFormatH.
        effectText.text = string.Format(Localizator.GetLoc("up_piggy_val"), Utils.SecondsToTimeFormatH(GameController.instance._dataManager.upgradesData.piggyBank * 1800));
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.piggyBank / (float)price.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        GameController.instance._dataManager.upgradesData.piggyBank++;
        base.ApplyUpgrade();
    }

    public void ShowInfo()
    {
        GameController.instance._uiIngame.uiMessageUpgradeInfo.Init(Localizator.GetLoc("up_pig"), Localizator.GetLoc("up_info_pig"));
    }
}
