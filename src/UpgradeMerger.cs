/*
 * Provides the shop entry for the merger upgrade, stored in upgradesData.merger, with two default
 * prices. Refresh selects the next price or marks completion, shows the merger level and locks the
 * entry until more than one world is unlocked. ApplyUpgrade increments the level before the base
 * apply.
 */
using Evolution;

public class UpgradeMerger : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 10000000000,10000000000000 };
        }

        if (GameController.instance._dataManager.upgradesData.merger >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.merger];
        }

        nameText.text = Localizator.GetLoc("up_merger");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.merger.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_merger_desc"),string.Empty);
        // Shows the level plus one, so 0 purchases display 1.
        effectText.text = string.Format(Localizator.GetLoc("up_merger_val"), GameController.instance._dataManager.upgradesData.merger + 1);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.merger / (float)price.Length;

        // Locked while worldUnlocked is 0 or 1.
        lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 1);

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
        GameController.instance._dataManager.upgradesData.merger ++;

		base.ApplyUpgrade ();
	}
}
