/*
 * Provides the shop entry for the cost upgrade, stored in upgradesData.upgradeCost. Refresh falls
 * back to ten built-in prices, then takes the next price from the current level or marks the
 * upgrade complete. The texts are built from upgradeCostStep. ApplyUpgrade increments the level
 * before the base apply.
 */
using Evolution;

public class UpgradeCost : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 10.0f, 20.0f,30.0f,40.0f,50.0f,60.0f,70.0f,80.0f,90.0f,100.0f  };
        }

        // The current level indexes the price of the next purchase.
        if (GameController.instance._dataManager.upgradesData.upgradeCost >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeCost];
        }

        nameText.text = Localizator.GetLoc("up_cost");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeCost.ToString();
        // The description shows the per-level step.
        infoText.text = string.Format(Localizator.GetLoc("up_cost_desc"),GameController.instance._dataManager.upgradesData.upgradeCostStep);
        // The effect is the level times the step, so level 4 with a step of 5 shows 20. The check
        // below blanks it at level 0.
        effectText.text = string.Format(Localizator.GetLoc("up_cost_val"), GameController.instance._dataManager.upgradesData.upgradeCost * GameController.instance._dataManager.upgradesData.upgradeCostStep);
        if (GameController.instance._dataManager.upgradesData.upgradeCost <= 0){
            effectText.text = string.Empty;
        }
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeCost / (float)price.Length;

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.upgradeCost ++;
		base.ApplyUpgrade ();
	}
}
