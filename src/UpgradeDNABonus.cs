/*
 * Provides the shop entry for the DNA bonus, stored in upgradeDNABonus. Refresh uses eight default
 * prices when none are set and selects the next price or completion. It shows the effective
 * multiplier, updates the progress bar and refreshes the coins-per-second display. ApplyUpgrade
 * raises the level, then calls the base apply.
 */
using Evolution;

public class UpgradeDNABonus : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 100.0f, 250.0f,500.0f,1000.0f,1500.0f,2000.0f,2500.0f,3000.0f};
        }

        if (GameController.instance._dataManager.upgradesData.upgradeDNABonus >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeDNABonus];
        }

        nameText.text = Localizator.GetLoc("up_dna_bonus");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeDNABonus.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_dna_bonus_desc"),1);
        // Shows GOLD_DNA_MULTIPLIER plus the level, read here from PersistentDataManager. It is
        // not cleared at level 0, so the base multiplier appears there.
        effectText.text = string.Format(Localizator.GetLoc("up_dna_bonus_val"), GameController.instance.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeDNABonus / (float)price.Length;
        // Updates the in-game coins-per-second display on every refresh of this widget, before the
        // base refresh.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeDNABonus ++;
		base.ApplyUpgrade ();
	}
}
