/*
 * Shows the daily-reward calendar and pays out the reward for the current streak day. Start builds
 * a fixed ten-day table, and RefreshWidgets maps each visible day widget onto it. It marks past,
 * current and future days and remembers the current reward and its widget position.
 * OnCollectPressed grants that reward by type, with icons flying from the remembered position
 * toward the matching counter. It then records the collection with DailyRewardController and hides
 * both the window and its button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using Evolution;

public class UIDailyReward : UIBaseWindow
{
    /// <summary>
    /// One calendar entry: the kind of reward and how much; coin entries are overwritten at each
    /// refresh.
    /// </summary>
    public struct DailyRewardStruct
    {
        public DailyRewardType rewardType;
        public float rewardValue;
    }

    public Text nextRewardText;

    public GameObject rewardsContainer;
    public GameObject gemObject;

    DailyRewardStruct[] dailyRewards;
    DailyRewardStruct currentReward;
    /// <summary>
    /// World position of the current day's widget, used as the start point of the flying icons.
    /// </summary>
    Vector2 fromPos;

    // Use this for initialization
    void Start()
    {
        dailyRewards = new DailyRewardStruct[]
        {
            new DailyRewardStruct(){rewardType = DailyRewardType.gems, rewardValue = 5},
            new DailyRewardStruct(){rewardType = DailyRewardType.coins, rewardValue = 1},
            new DailyRewardStruct(){rewardType = DailyRewardType.gems, rewardValue = 10},
            new DailyRewardStruct(){rewardType = DailyRewardType.creature, rewardValue = 1},
            new DailyRewardStruct(){rewardType = DailyRewardType.gems, rewardValue = 15},
            new DailyRewardStruct(){rewardType = DailyRewardType.coins, rewardValue = 1},
            new DailyRewardStruct(){rewardType = DailyRewardType.gems, rewardValue = 20},
            new DailyRewardStruct(){rewardType = DailyRewardType.gemvault, rewardValue = 500},
            new DailyRewardStruct(){rewardType = DailyRewardType.creature, rewardValue = 1},
            new DailyRewardStruct(){rewardType = DailyRewardType.gems, rewardValue = 25}
        };

        // Stays the reward if no visible widget matches the current day.
        currentReward = dailyRewards[0];

        RefreshWidgets();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void RefreshWidgets()
    {
        // The streak is clamped to the table, so day 10 and later keep offering the last entry;
        // e.g. rewardsInRow 14 gives index 9.
        int currentDay = Mathf.Clamp(GameController.instance._dataManager.dailyReward.rewardsInRow, 0, dailyRewards.Length - 1);

        // Only active widgets are visited, and each widget's day is used directly as the table
        // index.
        foreach (UIDailyRewardWidget rewardWidget in rewardsContainer.GetComponentsInChildren(typeof(UIDailyRewardWidget), false))
        {
            if (dailyRewards[rewardWidget.day].rewardType == DailyRewardType.coins)
            {
                // A coin reward is ten minutes of current income: coinsPS × 600.
                dailyRewards[rewardWidget.day].rewardValue = GameController.instance._dataManager.coinsPS * 60 * 10;
            }

            if (currentDay == rewardWidget.day)
            {
                currentReward = dailyRewards[rewardWidget.day];
                fromPos = rewardWidget.transform.position;
            }

            rewardWidget.frame_ac.SetActive(currentDay == rewardWidget.day);
            rewardWidget.frame_in.SetActive(!rewardWidget.frame_ac.activeSelf);
            // Days before the current one get a check mark and hide their value text.
            rewardWidget.checkMark.SetActive(rewardWidget.day < currentDay);
            rewardWidget.dayText.text = Localizator.GetLoc("sys_day") + " " + (rewardWidget.day + 1).ToString();
            // Every day starts with colorTaken; the current and future days then override it.
            rewardWidget.dayText.color = rewardWidget.colorTaken;
            if (rewardWidget.day == currentDay)
            {
                rewardWidget.dayText.color = rewardWidget.colorCurrent;
            }
            if (rewardWidget.day > currentDay)
            {
                rewardWidget.dayText.color = rewardWidget.colorNext;
            }
            // Coin values go through RoundNumber; other types print the raw number.
            rewardWidget.valueText.text = dailyRewards[rewardWidget.day].rewardValue.ToString();
            if (dailyRewards[rewardWidget.day].rewardType == DailyRewardType.coins)
            {
                rewardWidget.valueText.text = Utils.RoundNumber(dailyRewards[rewardWidget.day].rewardValue);
            }
            rewardWidget.valueText.gameObject.SetActive(!rewardWidget.checkMark.activeSelf);
            // The same text is set on every pass; it does not depend on the widget.
            nextRewardText.text = Localizator.GetLoc("daily_reward_nextreward") + " 24" + Localizator.GetLoc("sys_hour");
        }
    }

    public void OnCollectPressed()
    {
        // Gem, coin and vault rewards each start the icon flight before the value is added.
        if (currentReward.rewardType == DailyRewardType.gems)
        {
            LaunchRewards();
            GameController.instance.AddGems(currentReward.rewardValue);
        }

        if (currentReward.rewardType == DailyRewardType.coins)
        {
            LaunchRewards();
            GameController.instance.AddCoinsNoMults(currentReward.rewardValue);
        }

        if (currentReward.rewardType == DailyRewardType.gemvault)
        {
            LaunchRewards();
            // A vault reward goes into the persistent bank balance, and the bank panel is redrawn
            // with the new total.
            PersistentDataManager.Instance.dnaBankValue += currentReward.rewardValue;
            GameController.instance._uiIngame.dnaBankPanel.RefreshGems(PersistentDataManager.Instance.dnaBankValue);
        }

        if (currentReward.rewardType == DailyRewardType.creature)
        {
            // If the creature can't be placed, the window closes without recording the collection
            // or hiding the daily button.
            if (!Utils.CheckPurchaseAvailability(PersistentDataManager.Instance.evoMaxLevel))
            {
                Hide();
                return;
            }

            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, PersistentDataManager.Instance.currentBranch);
        }

        DailyRewardController.instance.DailyRewardCollect();

        GameController.instance._uiIngame.uiDailyRewardButton.SetActive(false);

        Hide();
    }

    private void LaunchRewards()
    {
        // Icon count is the reward value capped at 15: 5 gems give 5 icons, and a 500 vault reward
        // gives 15.
        float rewardcount = Mathf.Clamp(currentReward.rewardValue, 0f, 15f);
        // Gems fly to the gem counter unless the type redirects them to the coin counter or the
        // vault target.
        Vector2 targetPos = GameController.instance._uiIngame.gemObject.transform.position;
        if (currentReward.rewardType == DailyRewardType.coins)
        {
            targetPos = GameController.instance._uiIngame.coinObject.transform.position;
        }
        if (currentReward.rewardType == DailyRewardType.gemvault)
        {
            targetPos = GameController.instance._uiIngame.dnaBankGemTarget.transform.position;
        }

        for (int i = 0; i < rewardcount; i++)
        {
            // A gem icon is created first and then replaced for coins; the unused gem instance
            // is destroyed.
            GameObject fxInstance = GameObject.Instantiate(GameController.instance._uiIngame.fx_GetGem, GameController.instance._uiIngame.fxContainer.transform, true);
            if (currentReward.rewardType == DailyRewardType.coins)
            {
                Destroy(fxInstance);
                fxInstance = GameObject.Instantiate(GameController.instance._uiIngame.fx_GetCoin, GameController.instance._uiIngame.fxContainer.transform, true);
            }
            fxInstance.gameObject.SetActive(false);
            fxInstance.transform.position = fromPos;
            // Delays are spread over just under one second: with 15 icons each starts 1/15 s after
            // the previous one. Icons stay hidden until their tween starts and are destroyed when
            // they arrive 0.75 s later.
            fxInstance.transform.DOMove(targetPos, 0.75f).SetDelay(i * (1f / rewardcount)).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                Destroy(fxInstance);
            }).OnStart(() =>
            {
                fxInstance.gameObject.SetActive(true);
            });
        }
    }
}
