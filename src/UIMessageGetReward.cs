/*
 * Shows a coin reward; on claim it adds the coins at once while twelve coin effects fly to the HUD
 * counter. Init must run first, since it stores the value that the claim adds.
 */
using System;
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIMessageGetReward : UIBaseWindow
{
    public Text rewardText;
    public GameObject coinsImage;

    private float rewardVal;
    public void Init(float rewardValue)
    {
        rewardVal = rewardValue;
        rewardText.text = "+" + Utils.RoundNumber(rewardVal);
        Show();
    }

    public void OnGetRewardClick()
    {
        for (int i = 0; i < 12; i++)
        {
            var coinInstance = Instantiate(GameController.instance._uiIngame.fx_GetCoin, GameController.instance._uiIngame.fxContainer.transform, true);
            // Each coin stays hidden until its tween starts, so a coin still waiting out its delay
            // is not seen at the source. Delays step by 0.05 s, so the last of the 12 starts at
            // 0.55 s and lands at 1.15 s.
            coinInstance.SetActive(false);
            coinInstance.transform.position = coinsImage.transform.position;
            coinInstance.transform.DOMove(GameController.instance._uiIngame.coinObject.transform.position, 0.6f).SetDelay((i * 0.05f)).SetEase(Ease.InOutQuart).OnComplete(() => { Destroy(coinInstance); }).OnStart(() =>
            {
                coinInstance.SetActive(true);
            });
        }


        // Coins are added right away, not when the animations finish.
        GameController.instance.AddCoinsNoMults(rewardVal);
        Hide();
    }
}
