/*
 * Provides the shop entry for the first era bonus, stored in upgradeWorld1, with ten default
 * prices. Refresh selects the next price or marks completion and shows a percentage built from
 * upgradeWorld1Step. Unlike the later eras, it never sets a locker.
 */
using Evolution;

public class UpgradeWorld1 : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 5000f, 10000f, 15000f, 20000f, 25000f, 50000f, 75000f, 100000f, 250000f, 500000f  };
        }

        if (GameController.instance._dataManager.upgradesData.upgradeWorld1 >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld1];
        }

        nameText.text = Localizator.GetLoc("up_era1");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld1.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_era1_desc"),GameController.instance._dataManager.upgradesData.upgradeWorld1Step);
        // The percentage is the level times the step, so level 4 with a step of 5 shows "+ 20%".
        effectText.text = string.Format("+ {0}%",GameController.instance._dataManager.upgradesData.upgradeWorld1*GameController.instance._dataManager.upgradesData.upgradeWorld1Step);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld1 / (float)price.Length;

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeWorld1 ++;
        // The coins-per-second display is refreshed after the level rises and before the base
        // apply runs.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
		base.ApplyUpgrade ();
	}
}
