/*
 * Provides the shop entry for the combo line upgrade, whose level is
 * upgradesData.upgradeComboLine. RefreshWidget uses the built-in prices when none were assigned,
 * then either reads the next level's price or marks the upgrade complete. It then fills the texts
 * and the progress bar and runs the base refresh. ApplyUpgrade raises the level before the base
 * apply runs.
 */
using Evolution;

public class UpgradeComboLine : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 15.0f, 25.0f,50.0f,60.0f,100.0f  };
        }

        // The level counts purchases, so with five prices a level of 5 means every level has been
        // bought and no price is read.
        if (GameController.instance._dataManager.upgradesData.upgradeComboLine >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeComboLine];
        }

        nameText.text = Localizator.GetLoc("up_combo_line");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeComboLine.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_combo_line_desc"),string.Empty);
        effectText.text = string.Format(Localizator.GetLoc("up_combo_line_val"), (GameController.instance._dataManager.upgradesData.upgradeComboLine));
        // At level 0 the effect line is left blank.
        if (GameController.instance._dataManager.upgradesData.upgradeComboLine <= 0){
            effectText.text = string.Empty;
        }
        // Level 2 of 5 fills the bar to 0.4.
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeComboLine / (float)price.Length;

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeComboLine ++;
		base.ApplyUpgrade ();
	}
}
