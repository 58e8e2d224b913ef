/*
 * Provides the shop entry for the egg quality level, stored in upgradesData.eggQuality, with two
 * default prices. Refresh sets the next price or marks completion and shows a combined creature
 * level. It keeps the entry behind a locker until evoMaxLevel reaches 12. ShowInfo opens the
 * shared upgrade info message for this upgrade.
 */
using Evolution;

public class UpgradeEggQuality : UIBuyUpgradeWidget {

    public override void RefreshWidget(){
        if (price.Length < 1)
        {
            //Default prices
            price = new float[] {5000000.0f,150000000.0f};
        }

        if (GameController.instance._dataManager.upgradesData.eggQuality >= price.Length)
        {
            upgradeComplete = true;
        }else
        {
            upgradePrice = price[GameController.instance._dataManager.upgradesData.eggQuality];
        }

        nameText.text = Localizator.GetLoc("up_creature_level");
        quantityText.text = "x" + GameController.instance._dataManager.upgradesData.eggQuality.ToString();
        infoText.text = string.Format(Localizator.GetLoc("up_creature_level_desc"),string.Empty);
        // The combined level is eggQuality + 1 + eggQualityEpic, so 1 and 2 show 4. The epic
        // widget shows the same figure.
        effectText.text = string.Format(Localizator.GetLoc("up_creature_level_val"), GameController.instance._dataManager.upgradesData.eggQuality + 1 + GameController.instance._dataManager.upgradesData.eggQualityEpic);
        progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.eggQuality / (float)price.Length;

        // The locker shows while evoMaxLevel is below 12 and hides from 12 upward.
        lockerFrame.SetActive(GameController.instance._dataManager.evoMaxLevel < 12);

        base.RefreshWidget();
    }

	public override void ApplyUpgrade(){
        GameController.instance._dataManager.upgradesData.eggQuality ++;
		base.ApplyUpgrade ();
	}

    public void ShowInfo()
    {
        GameController.instance._uiIngame.uiMessageUpgradeInfo.Init(Localizator.GetLoc("up_creature"), Localizator.GetLoc("up_info_creature"));
    }
}
