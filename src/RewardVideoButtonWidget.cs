/*
 * Shows a countdown over a reward-video button and disables the button while either the saved
 * reward-video cooldown or the ad manager's global timer is running. Update re-enables the button
 * once the timers run out.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolution;

public class RewardVideoButtonWidget : MonoBehaviour
{
    public GameObject cooldownWidget;
    public Image cooldownImage;
    public Text cooldownText;

    public bool isGCDonly = false;

    public void OnStart()
    {
        
    }

    void OnEnable()
    {
        // Disabling only the Button component keeps the button visible while it stops responding
        // to clicks.
        var timerOn = GameController.instance._dataManager.rewardVideoCooldown > 0 || AdManager.instance.adGCDTimer > 0;
        cooldownWidget.SetActive(timerOn);
        GetComponent<Button>().enabled = !timerOn;
    }

    void Update()
    {
        if(cooldownWidget.activeSelf)
        {
            cooldownText.text = Utils.SecondsToTimeFormat(GameController.instance._dataManager.rewardVideoCooldown);

            // Shows the larger of the two timers: with 30 seconds of cooldown and 45 of global
            // timer, the text shows 45 seconds.
            if (AdManager.instance.adGCDTimer > 0 && AdManager.instance.adGCDTimer > GameController.instance._dataManager.rewardVideoCooldown)
            {
                cooldownText.text = Utils.SecondsToTimeFormat(AdManager.instance.adGCDTimer);
            }

            if (GameController.instance._dataManager.rewardVideoCooldown <= 0 && AdManager.instance.adGCDTimer <= 0)
            {
                cooldownWidget.SetActive(false);
                GetComponent<Button>().enabled = true;
            }

            // With isGCDonly set, the button is re-enabled as soon as the global timer ends, even
            // while rewardVideoCooldown is still positive.
            if (isGCDonly)
            {
                if (AdManager.instance.adGCDTimer > 0)
                {
                    cooldownText.text = Utils.SecondsToTimeFormat(AdManager.instance.adGCDTimer);
                }

                if (AdManager.instance.adGCDTimer <= 0 )
                {
                    cooldownWidget.SetActive(false);
                    GetComponent<Button>().enabled = true;
                }
            }
        }
    }
}
