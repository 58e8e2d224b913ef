/*
 * Provides the shop entry for the combo multiplier, ten levels by default, stored in
 * upgradeComboMult. Refresh uses the assigned prices or the defaults. A level at or past the price
 * count marks the upgrade complete; otherwise that level's price is the next cost. The texts
 * describe 10 per level and the bar shows progress. ApplyUpgrade increments the level, then defers
 * to the base.
 */
using Evolution;

public class UpgradeComboMult : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 15.0f, 25.0f,50.0f,75.0f,100.0f,125.0f,150.0f,200.0f,250.0f,300.0f  };
        }

        // A level of 10 against ten prices means complete.
        if (GameController.instance._dataManager.upgradesData.upgradeComboMult >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeComboMult];
        }

        nameText.text = Localizator.GetLoc("up_combo_mult");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeComboMult.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_combo_mult_desc"),10);
        // Level 3 displays 30. At level 0 the check below clears the text.
        effectText.text = string.Format(Localizator.GetLoc("up_combo_mult_val"), GameController.instance._dataManager.upgradesData.upgradeComboMult*10);
        if (GameController.instance._dataManager.upgradesData.upgradeComboMult <= 0){
            effectText.text = string.Empty;
        }
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeComboMult / (float)price.Length;

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeComboMult ++;
		base.ApplyUpgrade ();
	}
}
