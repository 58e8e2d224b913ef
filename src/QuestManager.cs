/*
 * Runs a fixed, linear chain of quests whose position is stored in the saved
 * questData.currentQuest index, so progress survives restarts. Start builds the quest list and
 * then calls Init, which shows or hides the quest button and the new-quest icon. RefreshValues
 * reads the current quest's progress from PersistentDataManager, turns it into the button fill and
 * marks the quest complete once the target is met. GetReward pays out and calls RefreshQuest,
 * which advances the index, zeroes the per-quest counters, checks progress again and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Evolution;

public class QuestManager : MonoBehaviour
{
    //QUESTS

    public QuestStruct currentQuest;

    /// <summary>
    /// Built in code by FillQuestData on every Start. Each entry's position in the list is its
    /// quest number, which is matched against the saved currentQuest index.
    /// </summary>
    public List<QuestStruct> questData;

    GameObject questButton;
    Image questButtonProgress;

    GameObject icoNewQuest;

    UIMessageQuest uiMessageQuest;

    /// <summary>
    /// Cached in Start; any method called before Start finds it null.
    /// </summary>
    PersistentDataManager _dataManager;

    /// <summary>
    /// Set in Awake with no duplicate check, so other code reaches whichever QuestManager woke
    /// last.
    /// </summary>
    public static QuestManager instance;

    void Awake ()
    {
        instance = this;
    }

	/// <summary>
	/// Reads UI references from GameController.instance, which must already exist at this point.
	/// The list must be filled before Init, because Init indexes into it through
	/// GetCurrentQuestData.
	/// </summary>
	void Start ()
    {
        questButton = GameController.instance._uiIngame.questButton;
        questButtonProgress = GameController.instance._uiIngame.questButtonProgress;
        icoNewQuest = GameController.instance._uiIngame.icoNewQuest;
        uiMessageQuest = GameController.instance._uiIngame.uiMessageQuest;

        _dataManager = PersistentDataManager.Instance;

        FillQuestData();
        Init();

    }

    /// <summary>
    /// Shows the button only once evoMaxLevel reaches 2. The later check hides it again when the
    /// saved index is past the last quest, so a finished chain never shows the button, whatever the
    /// level. The new-quest icon lights for a quest that is complete but not yet claimed.
    /// </summary>
    public void Init()
    {
        currentQuest = GetCurrentQuestData();
        RefreshValues();
        //enable button
        if (_dataManager.evoMaxLevel >= 2)
        {
            questButton.SetActive(true);
        }

        if (_dataManager.questData.isQuestComplete)
        {
            icoNewQuest.SetActive(true);
        }

        if (_dataManager.questData.currentQuest >= questData.Count)//all quests completed
        {
            questButton.SetActive(false);
        }

        
    }

    public void RefreshValues()
    {
        // Nothing is recalculated for a quest already marked complete or once the chain is
        // finished, so the fill bar keeps its last value until RefreshQuest moves on.
        if (_dataManager.questData.isQuestComplete || _dataManager.questData.currentQuest >= questData.Count) {
            return;
        }

        // Progress is a float, so this division does not truncate: a merge quest with taskValue 5
        // and evosMerged 3 gives a fill of 0.6.
        questButtonProgress.fillAmount = GetProgressValue()/currentQuest.taskValue;

        // Reaching or passing the target only flags the quest; the reward waits for GetReward.
        if (GetProgressValue() >= currentQuest.taskValue)
        {
            SetQuestCompleted();
        }
    }

    void SetQuestCompleted()
    {
        _dataManager.questData.isQuestComplete = true;
        icoNewQuest.SetActive(true);
    }

    /// <summary>
    /// Advances to the next quest and clears every per-quest counter. Era, upgrades and
    /// upgradesEpic tasks read totals that are not reset here, so such a quest can be flagged
    /// complete by the RefreshValues call below as soon as it becomes current. For example, with 20
    /// upgrades already bought, an upgrades quest needing 20 completes at once.
    /// </summary>
    public void RefreshQuest()
    {
        _dataManager.questData.currentQuest++;
        _dataManager.questData.isQuestComplete = false;

        _dataManager.questData.eggsClicked = 0;
        _dataManager.questData.evosClicked = 0;
        _dataManager.questData.evosPurchased = 0;
        _dataManager.questData.combosMade = 0;
        _dataManager.questData.boostsUsed = 0;
        _dataManager.questData.evosMerged = 0;

        // Runs before the bounds check. Once the index is past the end, GetCurrentQuestData leaves
        // the previous quest's data in currentQuest.
        currentQuest = GetCurrentQuestData();

        // After the final quest, the button and the quest message are hidden instead of refreshing
        // progress.
        if (_dataManager.questData.currentQuest >= questData.Count) {

            questButton.SetActive(false);
            GameController.instance._uiIngame.uiMessageQuest.Hide();

        } else {
            RefreshValues();
        }

        // Persists the new index. PersistentDataManager.Save writes nothing until the tutorial has
        // reached beforeClickShop.
        _dataManager.Save();
    }

    /// <summary>
    /// Grants the current quest's reward according to its type, then moves the chain on through
    /// RefreshQuest. A creature reward spawns one creature at the player's highest evo level on the
    /// current branch.
    /// </summary>
    public void GetReward()
    {
        if (currentQuest.rewardType == RewardType.coins)
        {
            GameController.instance.AddCoinsNoMults(currentQuest.reward);
        }
        else if (currentQuest.rewardType == RewardType.gems)
        {
        }
        else if (currentQuest.rewardType == RewardType.creature)
        {
            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, PersistentDataManager.Instance.currentBranch);
        }
        else if (currentQuest.rewardType == RewardType.gemvault)
        {

        }

        RefreshQuest();
    }

    /// <summary>
    /// Updates the currentQuest field from the list when the saved index is in range, and returns
    /// it. When the index is out of range, it returns whatever currentQuest already held.
    /// </summary>
    public QuestStruct GetCurrentQuestData()
    {
        if (_dataManager.questData.currentQuest < questData.Count) {
            currentQuest = questData[_dataManager.questData.currentQuest];
        }
        return currentQuest;
    }

    /// <summary>
    /// Rebuilds the list of 37 quests in six named chains. The order of these Add calls is the
    /// quest order, so inserting, removing or reordering entries changes which quest a saved
    /// currentQuest index points to. taskValue is the target compared against GetProgressValue.
    /// </summary>
    void FillQuestData()
    {
        questData = new List<QuestStruct>();

        #region new

        questData.Add(new QuestStruct
        {
            name = "quest_chain_1",
            description = "quest_type_eggs",
            taskType = TaskType.eggs,
            taskValue = 2,
            rewardType = RewardType.coins,
            reward = 100
        }
        );

        questData.Add(new QuestStruct
        {
            name = "quest_chain_1",
            description = "quest_type_merge",
            taskType = TaskType.merge,
            taskValue = 5,
            rewardType = RewardType.coins,
            reward = 200
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_1",
            description = "quest_type_buy_creature",
            taskType = TaskType.buyEvos,
            taskValue = 2,
            rewardType = RewardType.coins,
            reward = 250
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_1",
            description = "quest_type_click",
            taskType = TaskType.clicks,
            taskValue = 25,
            rewardType = RewardType.coins,
            reward = 500
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_1",
            description = "quest_type_combo",
            taskType = TaskType.combo,
            taskValue = 2,
            rewardType = RewardType.coins,
            reward = 5000
        }
        );
        // Era targets count worlds: GetProgressValue adds 1 to worldUnlocked, so this target of 2
        // is met once worldUnlocked reaches 1.
        questData.Add(new QuestStruct
        {
            name = "quest_chain_1",
            description = "quest_type_era",
            taskType = TaskType.era,
            taskValue = 2,
            rewardType = RewardType.gems,
            reward = 5
        }
        );
        //2
        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_upgrade",
            taskType = TaskType.upgrades,
            taskValue = 3,
            rewardType = RewardType.coins,
            reward = 10000
        }
        );
        // Boost progress comes from questData.boostsUsed, which is reset to 0 when this quest
        // becomes current, so only boosts used after the previous quest was claimed count.
        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_boost",
            taskType = TaskType.boosts,
            taskValue = 1,
            rewardType = RewardType.gems,
            reward = 10
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_buy_creature",
            taskType = TaskType.buyEvos,
            taskValue = 15,
            rewardType = RewardType.coins,
            reward = 100000
        }
        );
        // The upgradesEpic target is compared with the sum of the nine epic counters from
        // GetEpicUpgradesNumber, not with the number of distinct epic upgrades.
        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_upgrade_epic",
            taskType = TaskType.upgradesEpic,
            taskValue = 1,
            rewardType = RewardType.gems,
            reward = 10
        }
        );

        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_merge",
            taskType = TaskType.merge,
            taskValue = 25,
            rewardType = RewardType.coins,
            reward = 150000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_click",
            taskType = TaskType.clicks,
            taskValue = 100,
            rewardType = RewardType.coins,
            reward = 500000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_2",
            description = "quest_type_era",
            taskType = TaskType.era,
            taskValue = 3,
            rewardType = RewardType.gems,
            reward = 10
        }
        );
        //3
        questData.Add(new QuestStruct
        {
            name = "quest_chain_3",
            description = "quest_type_upgrade",
            taskType = TaskType.upgrades,
            taskValue = 20,
            rewardType = RewardType.coins,
            reward = 1000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_3",
            description = "quest_type_merge",
            taskType = TaskType.merge,
            taskValue = 50,
            rewardType = RewardType.coins,
            reward = 5000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_3",
            description = "quest_type_click",
            taskType = TaskType.clicks,
            taskValue = 250,
            rewardType = RewardType.coins,
            reward = 25000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_3",
            description = "quest_type_upgrade_epic",
            taskType = TaskType.upgradesEpic,
            taskValue = 3,
            rewardType = RewardType.gems,
            reward = 15
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_3",
            description = "quest_type_combo",
            taskType = TaskType.combo,
            taskValue = 5,
            rewardType = RewardType.coins,
            reward = 50000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_3",
            description = "quest_type_era",
            taskType = TaskType.era,
            taskValue = 4,
            rewardType = RewardType.gems,
            reward = 15
        }
        );
        //4

        questData.Add(new QuestStruct
        {
            name = "quest_chain_4",
            description = "quest_type_eggs",
            taskType = TaskType.eggs,
            taskValue = 50,
            rewardType = RewardType.creature,
            reward = 1
        }
        );
        // Literals like this one exceed the int range, so the reward field must hold a wider type.
        questData.Add(new QuestStruct
        {
            name = "quest_chain_4",
            description = "quest_type_upgrade",
            taskType = TaskType.upgrades,
            taskValue = 40,
            rewardType = RewardType.coins,
            reward = 5000000000
        }
        );
        // The reward amount of 1 is not read for creature rewards; GetReward spawns one creature
        // regardless.
        questData.Add(new QuestStruct
        {
            name = "quest_chain_4",
            description = "quest_type_merge",
            taskType = TaskType.merge,
            taskValue = 100,
            rewardType = RewardType.creature,
            reward = 1
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_4",
            description = "quest_type_upgrade_epic",
            taskType = TaskType.upgradesEpic,
            taskValue = 6,
            rewardType = RewardType.gems,
            reward = 20
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_4",
            description = "quest_type_click",
            taskType = TaskType.clicks,
            taskValue = 500,
            rewardType = RewardType.coins,
            reward = 50000000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_4",
            description = "quest_type_era",
            taskType = TaskType.era,
            taskValue = 5,
            rewardType = RewardType.gems,
            reward = 25
        }
        );
        //5
        questData.Add(new QuestStruct
        {
            name = "quest_chain_5",
            description = "quest_type_upgrade",
            taskType = TaskType.upgrades,
            taskValue = 55,
            rewardType = RewardType.creature,
            reward = 1
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_5",
            description = "quest_type_eggs",
            taskType = TaskType.eggs,
            taskValue = 100,
            rewardType = RewardType.gemvault,
            reward = 500
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_5",
            description = "quest_type_merge",
            taskType = TaskType.merge,
            taskValue = 200,
            rewardType = RewardType.coins,
            reward = 5000000000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_5",
            description = "quest_type_combo",
            taskType = TaskType.combo,
            taskValue = 15,
            rewardType = RewardType.coins,
            reward = 15000000000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_5",
            description = "quest_type_buy_creature",
            taskType = TaskType.buyEvos,
            taskValue = 100,
            rewardType = RewardType.creature,
            reward = 1
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_5",
            description = "quest_type_era",
            taskType = TaskType.era,
            taskValue = 6,
            rewardType = RewardType.gems,
            reward = 35
        }
        );
        //6
        questData.Add(new QuestStruct
        {
            name = "quest_chain_6",
            description = "quest_type_click",
            taskType = TaskType.clicks,
            taskValue = 1000,
            rewardType = RewardType.creature,
            reward = 1
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_6",
            description = "quest_type_merge",
            taskType = TaskType.merge,
            taskValue = 500,
            rewardType = RewardType.gems,
            reward = 40
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_6",
            description = "quest_type_upgrade",
            taskType = TaskType.upgrades,
            taskValue = 75,
            rewardType = RewardType.coins,
            reward = 5000000000000000
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_6",
            description = "quest_type_buy_creature",
            taskType = TaskType.buyEvos,
            taskValue = 200,
            rewardType = RewardType.gemvault,
            reward = 500
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_6",
            description = "quest_type_combo",
            taskType = TaskType.combo,
            taskValue = 25,
            rewardType = RewardType.creature,
            reward = 1
        }
        );
        questData.Add(new QuestStruct
        {
            name = "quest_chain_6",
            description = "quest_type_eggs",
            taskType = TaskType.eggs,
            taskValue = 1000,
            rewardType = RewardType.gems,
            reward = 50
        }
        );
        #endregion
    }

    /// <summary>
    /// Maps the current quest's task type to its progress source. Eggs, clicks, buyEvos, combo,
    /// boosts and merge use per-quest counters in the saved questData; era and the two upgrade
    /// types use running totals. An unrecognized type yields 0, so such a quest completes only if
    /// its target is 0 or less.
    /// </summary>
    public float GetProgressValue()
    {
        float progress = 0;
        switch (currentQuest.taskType)
        {
            case TaskType.eggs:
                progress = PersistentDataManager.Instance.questData.eggsClicked;
                break;
            case TaskType.clicks:
                progress = PersistentDataManager.Instance.questData.evosClicked;
                break;
            case TaskType.buyEvos:
                progress = PersistentDataManager.Instance.questData.evosPurchased;
                break;
            case TaskType.combo:
                progress = PersistentDataManager.Instance.questData.combosMade;
                break;
            case TaskType.era:
                // Adds 1 so the value lines up with era targets: worldUnlocked 2 gives progress 3.
                progress = PersistentDataManager.Instance.worldUnlocked + 1;
                break;
            case TaskType.upgrades:
                progress = PersistentDataManager.Instance.GetUpgradesNumber();
                break;
            case TaskType.boosts:
                progress = PersistentDataManager.Instance.questData.boostsUsed;
                break;
            case TaskType.merge:
                progress = PersistentDataManager.Instance.questData.evosMerged;
                break;
            case TaskType.upgradesEpic:
                progress = PersistentDataManager.Instance.GetEpicUpgradesNumber();
                break;

            default:
                progress = 0;
                break;
        }
        return progress;
    }
}
