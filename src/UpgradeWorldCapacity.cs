/*
 * Shop widget for world capacity. Each purchase raises both upgradeWorldCapacity and
 * maxCreaturesNum by one, and maxCreaturesNum is the limit that CheckPurchaseAvailability compares
 * world creature counts against.
 */
using UnityEngine;

public class UpgradeWorldCapacity : UIBuyUpgradeWidget
{
  public override void RefreshWidget()
  {
    // Four default prices, from 25 to 100, are used when the array is empty, so upgradeComplete is
    // set after four purchases.
    if (price.Length < 1)
      price = new float[]{ 25f ,50f ,75f ,100f };
    
    if (GameController.instance._dataManager.upgradesData.upgradeWorldCapacity >= price.Length)
      upgradeComplete = true;
    else
      upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorldCapacity];

    nameText.text = Evolution.Localizator.GetLoc("up_world_capacity");
    quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorldCapacity.ToString();
    infoText.text = string.Format(Evolution.Localizator.GetLoc("up_world_capacity_desc"), string.Empty);
    // The value text shows maxCreaturesNum itself, not the upgrade level.
    effectText.text = string.Format(Evolution.Localizator.GetLoc("up_world_capacity_val"), GameController.instance._dataManager.maxCreaturesNum);
    progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorldCapacity / (float)price.Length;

    base.RefreshWidget();
  }

  public override void ApplyUpgrade()
  {
    GameController.instance._dataManager.upgradesData.upgradeWorldCapacity++;
    // Capacity grows by exactly one per purchase; nothing here recomputes it from the level.
    GameController.instance._dataManager.maxCreaturesNum += 1;
    base.ApplyUpgrade();
  }
}
