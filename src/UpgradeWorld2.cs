/*
 * Provides the shop entry for the second era bonus, stored in upgradeWorld2, with ten default
 * prices. Refresh selects the next price or marks completion, shows level × upgradeWorld2Step as a
 * percentage and locks the entry until a world is unlocked. ApplyUpgrade raises the level,
 * refreshes coins per second, then calls the base.
 */
using Evolution;

public class UpgradeWorld2 : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 100000f, 200000f,400000f,700000.0f,1100000.0f,1600000.0f,2400000.0f,3500000.0f,5000000.0f,7000000.0f };
        }

        if (GameController.instance._dataManager.upgradesData.upgradeWorld2 >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld2];
        }

        nameText.text = Localizator.GetLoc("up_era2");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld2.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_era2_desc"),GameController.instance._dataManager.upgradesData.upgradeWorld2Step);
        // Level 2 with a step of 10 shows "+ 20%".
        effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.upgradeWorld2 * GameController.instance._dataManager.upgradesData.upgradeWorld2Step);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld2 / (float)price.Length;

        // Locked while worldUnlocked is 0. Each later era locks one threshold higher.
        lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 0);

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeWorld2 ++;
        // Runs after the increment so the display uses the new level.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
		base.ApplyUpgrade ();
	}
}
