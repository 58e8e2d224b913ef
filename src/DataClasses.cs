/*
 * Declares the enums and serializable structs that hold game state, from locales and task, reward
 * and ad source kinds to worlds of creatures, offers, tasks, quests and upgrade levels. The
 * structs carry only public fields and no logic, and [Serializable] marks them for serialization.
 * Other code reads and writes the fields directly, and the upgrade widgets and Utils show how some
 * of them are used.
 */
using System;
using UnityEngine;

/// <summary>
/// Declaration order sets the numeric values, so EN is 0 and PT is 4.
/// </summary>
public enum LocaleType
{
    EN,
    RU,
    DE,
    FR,
    PT
}

/// <summary>
/// none is the first member, so it is also the value of a field of this type that is never set.
/// </summary>
public enum TaskType
{
    none,
    eggs,
    clicks,
    buyEvos,
    combo,
    era,
    upgrades,
    boosts,
    merge,
    upgradesEpic
}

public enum RewardType
{
    none,
    incomeX2,
    warpAD,
    pigX2,
    creature,
    gems,
    coins,
    merger,
    gemvault
}

public enum AdSourceType
{
    none,
    adMob,
    unityAd,
    ironSource
}

public enum TutorialStep
{
    init,
    clickEgg,
    clickSecondEgg,
    mergeCreature,
    beforeClickShop,
    clickShop,
    finish,
    disable
}

public enum IncubatorTankState
{
    ready,
    working,
    finished
}

[Serializable]
public enum BranchType
{
    science,
    culture,
    war
}

/// <summary>
/// Member names match RewardType, but the numbers differ, so a cast by number does not keep the
/// name: gems is 1 here and 5 in RewardType.
/// </summary>
public enum DailyRewardType
{
    none,
    gems,
    coins,
    creature,
    gemvault
}

[Serializable]
public struct BonusTimersStruct
{
    public float coinBoost;
    public float gemSpawn;
    public float evoBoost;
}

/// <summary>
/// Every member except none has the same name as one of the three timer fields in
/// BonusTimersStruct.
/// </summary>
public enum BonusType
{
    none,
    coinBoost,
    gemSpawn,
    evoBoost
}

[Serializable]
public struct DailyRewardStruct
{
    /// <summary>
    /// The time is stored as text, so its format depends on the code that writes it.
    /// </summary>
    public string lastRewardClaimedTime;
    public int rewardsInRow;
    public int daysRewarded;
}

[Serializable]
public struct CreatureStruct
{
    public int level;
    public int id;
}

[Serializable]
public struct WorldStruct
{
    public int creaturesNum;
    /// <summary>
    /// creaturesNum is a separate field, and nothing here ties it to the length of this array.
    /// </summary>
    public CreatureStruct[] creaturesArray;
}

[Serializable]
public struct FBInfoStruct
{
    public bool isLoggedIn;

    public string userId;

    public string firstName;

    public string lastName;
}

[Serializable]
public struct OffersStruct
{
    public bool starterOfferShowed;

    public float starterOfferTimeLeft;

    public bool starterOfferClaimed;

    public bool weeklyOfferShowed;

    public float weeklyOfferTimeLeft;

    public bool weeklyOfferClaimed;
}

[Serializable]
public struct TaskStruct
{
    public int currentTask;

    public bool isTaskComplete;

    public float taskReward;

    public bool isRewardGem;

    /// <summary>
    /// Most of the fields below come in pairs named for progress and target, such as evosTapped and
    /// evosToTap; coinsPSold and coinsPSnew hold an old and a new value instead.
    /// </summary>
    public int evosTapped;
    public int evosToTap;

    public float coinsPSold;
    public float coinsPSnew;

    public float evosMerged;
    public float evosToMerge;

    public float coinsSpent;
    public float coinsToSpend;

    public int eggsAwakened;
    public int eggsToAwake;

    public int evosFused;
    public int evosToFuse;
    public int evosToFuseLevel;
}

[Serializable]
public struct QuestDataStruct
{
    public int currentQuest;

    public bool isQuestComplete;

    public int eggsClicked;

    public int evosClicked;

    public int evosMerged;

    public int evosPurchased;

    public int combosMade;

    public int upgradesPurchased;

    public int upgradesEpicPurchased;

    public int boostsUsed;
}

[Serializable]
public struct UpgradesStruct
{
    public int eggSpawn;

    public int piggyBank;

    public int upgradeWorld1;

    public int upgradeWorld2;

    public int upgradeWorld3;

    public int upgradeWorld4;

    public int upgradeWorld5;

    public int upgradeWorld6;

    public int upgradeWorld7;

    /// <summary>
    /// Each Step field pairs with the level field of the same world, and the world widgets show
    /// level times step as a percent: level 3 with step 5 shows + 15%.
    /// </summary>
    public int upgradeWorld1Step;

    public int upgradeWorld2Step;

    public int upgradeWorld3Step;

    public int upgradeWorld4Step;

    public int upgradeWorld5Step;

    public int upgradeWorld6Step;

    public int upgradeWorld7Step;

    public int eggQuality;

    public int tapPower;

    public int merger;

    /// <summary>
    /// UpgradeWorldCapacity raises maxCreaturesNum by one each time this level goes up.
    /// </summary>
    public int upgradeWorldCapacity;

    public int eggQualityEpic;

    /// <summary>
    /// UpgradeX10Tap displays this level plus 5, so level 0 shows 5.
    /// </summary>
    public int upgradex10chance;

    public int upgradePigValue;

    public int upgradeComboLine;

    public int upgradeComboMult;

    public int upgradeCost;

    public float upgradeCostStep;

    public int upgradeDNABonus;

    public int upgradeDNADrop;
}

[Serializable]
public struct VaultReminderStruct
{
    public bool _500;

    public bool _1000;

    public bool _1500;

    public bool _2000;

    public bool _2500;

    public bool _5000;

    public bool _10000;
}

[Serializable]
public struct QuestStruct
{
    public string name;

    public string description;

    /// <summary>
    /// A quest sets a goal of taskValue for this TaskType and pays reward in the kind given by
    /// rewardType.
    /// </summary>
    public TaskType taskType;

    public float taskValue;

    public RewardType rewardType;

    public float reward;
}
