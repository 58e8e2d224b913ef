/*
 * Provides the shop entry for the epic egg quality level, stored in eggQualityEpic, with three
 * default prices. Refresh selects the next price or marks completion and fills the texts and bar.
 * ApplyUpgrade increments the level before the base apply.
 */
using Evolution;

public class UpgradeEggQualityEpic : UIBuyUpgradeWidget
{

    public override void RefreshWidget()
    {
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 75f, 150f, 250f };
        }

        if (GameController.instance._dataManager.upgradesData.eggQualityEpic >= price.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.eggQualityEpic];
        }

        nameText.text = Localizator.GetLoc("up_creature_level_epic");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.eggQualityEpic.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_creature_level_epic_desc"), string.Empty);
        // Uses the same formula as the regular egg quality widget, eggQuality + 1 +
        // eggQualityEpic, so both entries display the same level.
        effectText.text = string.Format(Localizator.GetLoc("up_creature_level_epic_val"), GameController.instance._dataManager.upgradesData.eggQuality + 1 + GameController.instance._dataManager.upgradesData.eggQualityEpic);
        // One of three levels fills about 0.33.
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.eggQualityEpic / (float)price.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        GameController.instance._dataManager.upgradesData.eggQualityEpic++;
        base.ApplyUpgrade();
    }
}
