/*
 * Shop widget for the x10 chance upgrade. It is leveled through upgradesData.upgradex10chance and
 * has five default prices.
 */
using UnityEngine;

public class UpgradeX10Tap : UIBuyUpgradeWidget
{
  public override void RefreshWidget()
  {
    if (price.Length < 1)
      price = new float[]{ 30f ,50f ,70f ,90f ,100f };
    
    // The upgrade is complete at level 5, the price count; below that the next price is
    // price[level].
    if (GameController.instance._dataManager.upgradesData.upgradex10chance >= price.Length)
      upgradeComplete = true;
    else
      upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradex10chance];

    nameText.text = Evolution.Localizator.GetLoc("up_x10chance");
    quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradex10chance.ToString();
    infoText.text = string.Format(Evolution.Localizator.GetLoc("up_x10chance_desc"), string.Empty);
    // The displayed value is the level plus 5, so level 0 shows 5 and the last level, 5, shows 10.
    effectText.text = string.Format(Evolution.Localizator.GetLoc("up_x10chance_val"), GameController.instance._dataManager.upgradesData.upgradex10chance + 5);
    progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradex10chance / (float)price.Length;

    base.RefreshWidget();
  }

  public override void ApplyUpgrade()
  {
    GameController.instance._dataManager.upgradesData.upgradex10chance++;
    base.ApplyUpgrade();
  }
}
