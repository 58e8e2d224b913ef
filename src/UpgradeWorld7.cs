/*
 * Shop widget for the world 7 upgrade, built like the world 6 one: the price list is indexed by
 * upgradesData.upgradeWorld7, and each purchase adds a level and refreshes the coins-per-second
 * display before the base class call.
 */
using UnityEngine;

public class UpgradeWorld7 : UIBuyUpgradeWidget
{
  public override void RefreshWidget()
  {
    // The defaults are ten times the world 6 prices, from 1e16 up to 1e17, and are used only when
    // the array is empty.
    if (price.Length < 1)
      price = new float[]{ 10000000000000000 ,20000000000000000 ,30000000000000000 ,40000000000000000 ,50000000000000000 ,60000000000000000 ,70000000000000000 ,80000000000000000 ,90000000000000000 ,100000000000000000};
    
    // At level 10 every price has been paid, so upgradeComplete is set and no new price is read.
    if (GameController.instance._dataManager.upgradesData.upgradeWorld7 >= price.Length)
    {
      upgradeComplete = true;
    }
    else
    {
      upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld7];
    }

    nameText.text = Evolution.Localizator.GetLoc("up_era7");
    quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld7.ToString();
    infoText.text = string.Format(Evolution.Localizator.GetLoc("up_era7_desc"), GameController.instance._dataManager.upgradesData.upgradeWorld7Step);
    // The bonus shown is level times step, so level 2 with step 10 shows + 20%.
    effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.upgradeWorld7 * GameController.instance._dataManager.upgradesData.upgradeWorld7Step);
    progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld7 / (float)price.Length;

    // The locker frame stays visible while worldUnlocked is 5 or less, one world later than for
    // world 6.
    lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 5);

    base.RefreshWidget();
  }

  public override void ApplyUpgrade()
  {
    GameController.instance._dataManager.upgradesData.upgradeWorld7++;

    // Runs after the increment, so the new level is already counted.
    GameController.instance._uiIngame.RefreshCoinsPSValue();
    base.ApplyUpgrade();
  }
}
