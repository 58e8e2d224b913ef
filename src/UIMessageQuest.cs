/*
 * Shows the current quest's name, description, progress and reward, and hands out the reward once
 * the quest is complete. RefreshWindow pulls the quest and its progress from QuestManager. It runs
 * on every enable and again after a claim, so the window moves to the next quest in place.
 * OnGetRewardPressed plays fly-to-counter effects for coins, gems or the gem vault, then asks
 * QuestManager to grant the reward. OnGotoPressed closes the window and takes the player to where
 * the task can be done.
 */
using System;
using DG.Tweening;
using Evolution;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIMessageQuest : UIBaseWindow
{
    //Caption
    public Text captionText;

    //Info panel
    public Text nameText;
    public Text infoText;
    public Image progressImage;
    public Text progressText;

    //Reward panel
    public GameObject rewardPanel;
    public GameObject coinsImage;
    public GameObject gemsImage;
    public GameObject gemsVaultImage;
    public Text rewardText;
    public GameObject creaturePanel;
    public Image creatureImage;

    //Finish butons
    public GameObject okButton;
    public GameObject rewardButton;

    /// <summary>
    /// Cached by RefreshWindow; the button handlers act on this copy.
    /// </summary>
    private QuestStruct currentQuest;

    #region public methods

    public override void OnEnable()
    {
        RefreshWindow();
        base.OnEnable();
    }
    public void OnGetRewardPressed()
    {
        // If a creature reward cannot be purchased at evoMaxLevel, the window closes without
        // calling QuestManager.GetReward.
        if (currentQuest.rewardType == RewardType.creature && !Utils.CheckPurchaseAvailability(PersistentDataManager.Instance.evoMaxLevel))
        {
            Hide();
            return;
        }

        if (currentQuest.rewardType == RewardType.coins)
        {
            // The 12 coins are effects only; this handler adds no coins itself.
            for (int i = 0; i < 12; i++)
            {
                var coinInstance = Instantiate(GameController.instance._uiIngame.fx_GetCoin, GameController.instance._uiIngame.fxContainer.transform, true);
                coinInstance.SetActive(false);
                coinInstance.transform.position = coinsImage.transform.position;
                coinInstance.transform.DOMove(GameController.instance._uiIngame.coinObject.transform.position, 0.75f).SetDelay(0.15f + (i * 0.05f)).SetEase(Ease.InOutQuart).OnComplete(() => { Destroy(coinInstance); }).OnStart(() =>
                {
                    coinInstance.SetActive(true);
                });
            }
        }

        if (currentQuest.rewardType == RewardType.gems)
        {
            // One gem flies per reward unit, and each adds one gem when it lands, so a
            // whole-number reward grants exactly that many gems. Delays step by 1/reward,
            // spreading the launches over about one second: a reward of 4 gives delays of 0.15,
            // 0.4, 0.65 and 0.9.
            for (int i = 0; i < currentQuest.reward; i++)
            {
                var gemInstance = Instantiate(GameController.instance._uiIngame.fx_GetGem, GameController.instance._uiIngame.fxContainer.transform, true);
                gemInstance.SetActive(false);
                gemInstance.transform.position = gemsImage.transform.position;
                gemInstance.transform.DOMove(GameController.instance._uiIngame.gemObject.transform.position, 0.9f).SetDelay(0.15f + (i * (1f / currentQuest.reward))).SetEase(Ease.InOutQuart).OnComplete(() =>
                {
                    GameController.instance.AddGems(1);
                    Destroy(gemInstance);
                }).OnStart(() =>
                {
                    gemInstance.SetActive(true);
                });
            }
        }

        if (currentQuest.rewardType == RewardType.gemvault)
        {
            // The vault always gets 20 effects whatever the amount. The real amount is added
            // directly to dnaBankValue below, and the vault panel is refreshed.
            for (int i = 0; i < 20; i++)
            {
                var gemInstance = Instantiate(GameController.instance._uiIngame.fx_GetGem, GameController.instance._uiIngame.fxContainer.transform, true);
                gemInstance.SetActive(false);
                gemInstance.transform.position = gemsVaultImage.transform.position;
                gemInstance.transform.DOMove(GameController.instance._uiIngame.dnaBankGemTarget.transform.position, 0.9f).SetDelay((i * 0.05f)).SetEase(Ease.InOutQuart).OnComplete(() => { Destroy(gemInstance); }).OnStart(() =>
                {
                    gemInstance.SetActive(true);
                });
            }

            PersistentDataManager.Instance.dnaBankValue += currentQuest.reward;

            GameController.instance._uiIngame.dnaBankPanel.RefreshGems(PersistentDataManager.Instance.dnaBankValue);
        }


        // Called once the effects are queued; the gem effects still add their gems as they land,
        // after this call.
        QuestManager.instance.GetReward();



        // Reloads the window for whichever quest QuestManager now reports.
        RefreshWindow();

    }

    public void OnGotoPressed()
    {
        
        // Clicks, combo and merge tasks have no destination, so the window just closes.
        switch (currentQuest.taskType)
        {
            case TaskType.eggs:
                GameController.instance.SwitchWorld(0);
                break;
            case TaskType.clicks:
                break;
            case TaskType.buyEvos:
                GameController.instance._uiIngame.ShowEvoShop();
                break;
            case TaskType.combo:
                break;
            case TaskType.era:
            {
                // The world index is taskValue - 2, so a task for era 3 switches to world 1.
                GameController.instance.SwitchWorld((int) currentQuest.taskValue - 2);
            }
                break;
            case TaskType.upgrades:
                GameController.instance._uiIngame.ShowUpgradeWindow();
                break;
            case TaskType.boosts:
                GameController.instance._uiIngame.ShowBoostsWindow();
                break;
            case TaskType.merge:
                break;
            case TaskType.upgradesEpic:
                GameController.instance._uiIngame.ShowUpgradeWindow();
                break;
        }
        Hide();
    }

    public void RefreshWindow()
    {
        currentQuest = QuestManager.instance.GetCurrentQuestData();

        nameText.text = Localizator.GetLoc(currentQuest.name);
        infoText.text = string.Format(Localizator.GetLoc(currentQuest.description), currentQuest.taskValue);


        var progress = QuestManager.instance.GetProgressValue();
        // The fill is progress divided by the task target, the same pair shown as text below.
        progressImage.fillAmount = progress / currentQuest.taskValue;

        progressText.text = (progress) + "/" + currentQuest.taskValue;

        if (currentQuest.rewardType == RewardType.creature)
        {
            creaturePanel.SetActive(true);
            rewardPanel.SetActive(false);
            
            // The sprite arrays are zero-based, so evoMaxLevel 1 reads index 0. The base set is
            // used unless the current branch is culture or war.
            creatureImage.sprite = GameController.instance._uiIngame.uiNewEvo.evoImages[PersistentDataManager.Instance.evoMaxLevel - 1];
            if (PersistentDataManager.Instance.currentBranch == BranchType.culture)
            {
                creatureImage.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesCulture[PersistentDataManager.Instance.evoMaxLevel - 1];
            }
            if (PersistentDataManager.Instance.currentBranch == BranchType.war)
            {
                creatureImage.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesWar[PersistentDataManager.Instance.evoMaxLevel - 1];
            }
        }
        else
        {
            creaturePanel.SetActive(false);
            rewardPanel.SetActive(true);
        }

        // At most one reward icon shows, the one matching the reward type; creature rewards show
        // none.
        coinsImage.SetActive(currentQuest.rewardType == RewardType.coins);
        gemsImage.SetActive(currentQuest.rewardType == RewardType.gems);
        gemsVaultImage.SetActive(currentQuest.rewardType == RewardType.gemvault);
        rewardText.text = Utils.RoundNumber(currentQuest.reward);

        // While the quest is incomplete only the OK button shows; once complete, only the reward
        // button shows.
        okButton.SetActive(!PersistentDataManager.Instance.questData.isQuestComplete);
        rewardButton.SetActive(PersistentDataManager.Instance.questData.isQuestComplete);
    }

    #endregion
}
