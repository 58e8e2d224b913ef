/*
 * Shop widget for the world 6 upgrade. RefreshWidget sets the price, labels and progress from
 * upgradesData.upgradeWorld6, and ApplyUpgrade raises that level and refreshes the
 * coins-per-second display. Both overrides finish by calling the base class.
 */
using UnityEngine;

public class UpgradeWorld6 : UIBuyUpgradeWidget
{
  public override void RefreshWidget()
  {
    // Ten default prices, from 1e15 up to 1e16, are used only when the array is empty.
    if (price.Length < 1)
      price = new float[]{ 1000000000000000 ,2000000000000000 ,3000000000000000 ,4000000000000000 ,5000000000000000 ,6000000000000000 ,7000000000000000 ,8000000000000000 ,9000000000000000 ,10000000000000000};
    
    // A level equal to the price count means every price has been paid; upgradePrice then keeps
    // its previous value.
    if (GameController.instance._dataManager.upgradesData.upgradeWorld6 >= price.Length)
    {
      upgradeComplete = true;
    }
    else
    {
      upgradePrice = price[GameController.instance._dataManager.upgradesData.upgradeWorld6];
    }

    nameText.text = Evolution.Localizator.GetLoc("up_era6");
    quantityText.text = "x" + GameController.instance._dataManager.upgradesData.upgradeWorld6.ToString();
    infoText.text = string.Format(Evolution.Localizator.GetLoc("up_era6_desc"), GameController.instance._dataManager.upgradesData.upgradeWorld6Step);
    // The bonus shown is level times step, so level 3 with step 5 shows + 15%.
    effectText.text = string.Format("+ {0}%", GameController.instance._dataManager.upgradesData.upgradeWorld6 * GameController.instance._dataManager.upgradesData.upgradeWorld6Step);
    progressImage.fillAmount = (float)GameController.instance._dataManager.upgradesData.upgradeWorld6 / (float)price.Length;

    // The locker frame stays visible while worldUnlocked is 4 or less.
    lockerFrame.SetActive(GameController.instance._dataManager.worldUnlocked <= 4);

    base.RefreshWidget();
  }

  public override void ApplyUpgrade()
  {
    GameController.instance._dataManager.upgradesData.upgradeWorld6++;

    // Runs after the increment, so the display uses the new level.
    GameController.instance._uiIngame.RefreshCoinsPSValue();
    base.ApplyUpgrade();
  }
}
