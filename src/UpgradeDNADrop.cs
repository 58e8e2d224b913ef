/*
 * Provides the shop entry for the DNA drop chance, stored in upgradeDNADrop. Refresh falls back to
 * five doubling default prices and picks the next price from the level or marks completion.
 * ApplyUpgrade increments the level before the base apply.
 */
using Evolution;

public class UpgradeDNADrop : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 50.0f, 100.0f,200.0f,400.0f,800.0f };
        }

        if (GameController.instance._dataManager.upgradesData.upgradeDNADrop >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeDNADrop];
        }

        nameText.text = Localizator.GetLoc("up_dna_drop");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeDNADrop.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_dna_drop_desc"),string.Empty);
        // The spawn chance is turned into a percentage, and each level adds one point. A chance of
        // 0.05 at level 2 would show 7. The level is read from PersistentDataManager.
        effectText.text = string.Format(Localizator.GetLoc("up_dna_drop_val"), GameController.instance.GOLD_DNA_SPAWN_CHANCE*100f + PersistentDataManager.Instance.upgradesData.upgradeDNADrop);
        // Three of five levels fill the bar to 0.6.
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeDNADrop / (float)price.Length;

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeDNADrop ++;
		base.ApplyUpgrade ();
	}
}
