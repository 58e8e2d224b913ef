/*
 * Offers to finish a bonus boost early for gems. Init stores the boost and prices it at one gem
 * per started two minutes left: 250 seconds gives ceil(2.08) = 3.
 */
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageSpeedUp : UIBaseWindow
{
    public Text priceText;
    private UIBonusBoost _bonusBoost;
    private int speedUpPrice;

    public void Init(UIBonusBoost bonusBoost)
    {
        _bonusBoost = bonusBoost;
        speedUpPrice = Mathf.CeilToInt(_bonusBoost.timeLeft / 120f);
        priceText.text = speedUpPrice.ToString();
        Show();
    }

    public void OnBuyClicked()
    {
        // The reference is cleared in OnDisable, so a click after the window has closed does
        // nothing.
        if (_bonusBoost == null) return;

        if (GameController.instance._dataManager.GemsTotal < speedUpPrice)
        {
            GameController.instance._uiIngame.uiMessageNoGems.Show();
        }
        else
        {
            // With enough gems the boost's own SpeedUpBonus runs; this handler deducts nothing
            // itself.
            _bonusBoost.SpeedUpBonus(); }
        Hide();
    }

    public override void OnDisable()
    {
        _bonusBoost = null;
        base.OnDisable();
    }
}
