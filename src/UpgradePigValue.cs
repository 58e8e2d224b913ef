/*
 * Provides the shop entry for the piggy bank value, stored in upgradePigValue, with nine default
 * prices from 10 to 90. Refresh picks the next price or marks completion and shows the value step.
 * ApplyUpgrade raises the level and then runs the base apply.
 */
using Evolution;

public class UpgradePigValue : UIBuyUpgradeWidget
{

    public override void RefreshWidget()
    {
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 10.0f, 20.0f, 30.0f, 40.0f, 50.0f, 60.0f, 70.0f, 80.0f, 90.0f };
        }


        if (GameController.instance._dataManager.upgradesData.upgradePigValue >= price.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradePigValue];
        }

        nameText.text = Localizator.GetLoc("up_pig_value");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradePigValue.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_pig_value_desc"), string.Empty);
        // Shows (level + 1) × 10, so level 0 shows 10 and the final level 9 shows 100.
        effectText.text = string.Format(Localizator.GetLoc("up_pig_value_val"), (GameController.instance._dataManager.upgradesData.upgradePigValue+1)*10);
        // Level 9 of 9 fills the bar completely.
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradePigValue / (float)price.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        GameController.instance._dataManager.upgradesData.upgradePigValue++;
        base.ApplyUpgrade();
    }
}
