/*
 * Provides the shop entry for the fourth era bonus, stored in upgradeWorld4, with ten default
 * prices from 1.25e11 to 8.75e12. Refresh selects the next price or marks completion, shows level
 * × upgradeWorld4Step as a percentage and locks the entry until worldUnlocked exceeds 2.
 * ApplyUpgrade raises the level, refreshes coins per second, then calls the base.
 */
using Evolution;

public class UpgradeWorld4 : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 125000000000f, 250000000000f,500000000000f,875000000000f,1375000000000f,2000000000000f,3000000000000f,4375000000000f,6250000000000f,8750000000000f};
        }

        if (GameController.instance._dataManager.upgradesData.upgradeWorld4 >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld4];
        }

        nameText.text = Localizator.GetLoc("up_era4");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld4.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_era4_desc"),GameController.instance._dataManager.upgradesData.upgradeWorld4Step);
        // Level 3 with a step of 5 shows "+ 15%".
        effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.upgradeWorld4 * GameController.instance._dataManager.upgradesData.upgradeWorld4Step);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld4 / (float)price.Length;

        // Locked while worldUnlocked is 2 or less; at 3 the locker hides.
        lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 2);

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeWorld4++;
        // Runs between the increment and the base apply, so the display uses the new level.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
		base.ApplyUpgrade ();
	}
}
