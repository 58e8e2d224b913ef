/*
 * Provides the shop entry for the fifth era bonus, stored in upgradeWorld5, with ten default
 * prices from 3.125e13 to 2.1875e15. Refresh picks the next price or marks completion, shows level
 * × upgradeWorld5Step as a percentage and locks the entry until worldUnlocked exceeds 3.
 * ApplyUpgrade raises the level, refreshes coins per second, then calls the base.
 */
using Evolution;

public class UpgradeWorld5 : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] {31250000000000f,62500000000000f,125000000000000f,218750000000000f,343750000000000f,500000000000000f,750000000000000f,1093750000000000f,1562500000000000f,2187500000000000f};
        }

        if (GameController.instance._dataManager.upgradesData.upgradeWorld5 >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld5];
        }

        nameText.text = Localizator.GetLoc("up_era5");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld5.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_era5_desc"),GameController.instance._dataManager.upgradesData.upgradeWorld5Step);
        // Level 6 with a step of 5 shows "+ 30%".
        effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.upgradeWorld5 * GameController.instance._dataManager.upgradesData.upgradeWorld5Step);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld5 / (float)price.Length;

        // Locked while worldUnlocked is 3 or less, one threshold above the fourth era.
        lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 3);

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeWorld5++;
        // Runs between the increment and the base apply, so the display uses the new level.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
		base.ApplyUpgrade ();
	}
}
