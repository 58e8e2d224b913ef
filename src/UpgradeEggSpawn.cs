/*
 * Provides the shop entry for the spawn interval upgrade, stored in eggSpawn, with ten default
 * prices rising from 2000 to 1e11. Refresh selects the next price or marks completion and shows
 * the shortened interval. ApplyUpgrade increments the level before the base apply. ShowInfo opens
 * the info message for this upgrade.
 */
using Evolution;

public class UpgradeEggSpawn : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] { 2000f,10000f,100000f,300000f,1000000f,10000000f,100000000f,1000000000f,10000000000f,100000000000f };
        }

        if (GameController.instance._dataManager.upgradesData.eggSpawn >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.eggSpawn];
        }

        nameText.text = Localizator.GetLoc("up_lifespark_spawn");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.eggSpawn.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_lifespark_spawn_desc"),"0.5");
        // Each level takes 0.5 off SPAWN_TIME_BASE. A base of 10 at level 3 would show 8.5.
        effectText.text =  string.Format(Localizator.GetLoc("up_lifespark_spawn_val"), (GameController.instance.SPAWN_TIME_BASE - GameController.instance._dataManager.upgradesData.eggSpawn*0.5f));
        // The bar is full at level 10.
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.eggSpawn / (float)price.Length;

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
		GameController.instance._dataManager.upgradesData.eggSpawn ++;
		base.ApplyUpgrade ();
	}

    public void ShowInfo()
    {
        GameController.instance._uiIngame.uiMessageUpgradeInfo.Init(Localizator.GetLoc("up_molekula_spawn"), Localizator.GetLoc("up_info_molecula"));
    }
}
