/*
 * Provides the shop entry for tap power, stored in tapPower, with five default prices that grow
 * steeply. Refresh selects the next price or marks completion and shows the tap bonus.
 * ApplyUpgrade increments the level before the base apply.
 */
using Evolution;

public class UpgradeTap : UIBuyUpgradeWidget
{

    public override void RefreshWidget()
    {
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 5000f, 1000000f, 2500000000f, 5000000000000f, 15000000000000000 };
        }

        if (GameController.instance._dataManager.upgradesData.tapPower >= price.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.tapPower];
        }

        nameText.text = Localizator.GetLoc("up_tap_power");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.tapPower.ToString();
        // The description receives 10 as the per-level figure.
        infoText.text = string.Format(Localizator.GetLoc("up_tap_power_desc"), "10");
        // Built from a literal format rather than a localized one: level 3 shows "+ 30%".
        effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.tapPower*10);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.tapPower / (float)price.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        GameController.instance._dataManager.upgradesData.tapPower++;
        base.ApplyUpgrade();
    }
}
