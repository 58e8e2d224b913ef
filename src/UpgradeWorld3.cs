/*
 * Provides the shop entry for the third era bonus, stored in upgradeWorld3, with ten default
 * prices from 2.5e7 to 1.75e9. Refresh selects the next price or marks completion, shows level ×
 * upgradeWorld3Step as a percentage and locks the entry while few worlds are unlocked.
 * ApplyUpgrade raises the level, refreshes coins per second, then calls the base.
 */
using Evolution;

public class UpgradeWorld3 : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 25000000f, 50000000f,100000000f,175000000f,225000000f,400000000f,600000000f,875000000f,1250000000f,1750000000f };
        }

        if (GameController.instance._dataManager.upgradesData.upgradeWorld3 >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld3];
        }

        nameText.text = Localizator.GetLoc("up_era3");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld3.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_era3_desc"),GameController.instance._dataManager.upgradesData.upgradeWorld3Step);
        // Level 5 with a step of 4 shows "+ 20%".
        effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.upgradeWorld3 * GameController.instance._dataManager.upgradesData.upgradeWorld3Step);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld3 / (float)price.Length;

        // Locked while worldUnlocked is 0 or 1, so it opens once worldUnlocked reaches 2.
        lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 1);

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeWorld3++;
        // Follows the increment, so the display reflects the new level.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
		base.ApplyUpgrade ();
	}
}
