/*
 * Grants a 24-hour x2 boost as the reward for a shared link and marks that reward as claimed.
 */
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageGetRewardShareLink : UIBaseWindow
{
    public Text x2InfoText; 

    public override void OnEnable()
    {
        x2InfoText.text = string.Format(Localizator.GetLoc("offer_weekly_x2_info"), 24);

        base.OnEnable();
    }

    public void OnGetRewardClick()
    {
        // A negative cooldown is set to zero first, so an expired boost does not take time off the
        // new 86,400 seconds. A boost that is still running is extended instead.
        if (GameController.instance._dataManager.boostX2Cooldown < 0)
        {
            GameController.instance._dataManager.boostX2Cooldown = 0;
        }

        GameController.instance._dataManager.boostX2Cooldown += 24 * 3600f;
        GameController.instance._uiIngame.uiBoostX2.SetActive(true);

        // Refreshes the rate text, which is shown doubled while the cooldown is above zero.
        GameController.instance._uiIngame.RefreshCoinsPSValue();
        PersistentDataManager.Instance.dynamicLinkRewardClaimed = true;
        AnalyticsManager.instance.LogEvent("share_link_rewarded");
        Hide();
    }
}
