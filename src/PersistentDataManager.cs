/*
 * Holds the player's whole saved game state as public fields on one component that persists across
 * scenes, and moves it between those fields and a JSON file in the app's persistent data folder
 * using Unity's JsonUtility. Awake registers the single instance and loads the file over the
 * fields. Save, which OnDestroy also calls, serializes the component back to disk and, for a
 * logged-in Facebook profile, posts the same JSON to a remote server. Two non-serialized flags
 * control saving: flaggedToDeath blocks every save after a reset, and skipRemoteSave blocks only
 * the upload. No save happens at all until the tutorial reaches beforeClickShop.
 */
using System.IO;
using UnityEngine;
using System;
using CI.HttpClient;

[System.Serializable]
public class PersistentDataManager : MonoBehaviour
{
    public string appVersion;
    public long lastLoginTime;
    public int launchedTimes;
    public float timePlayed;
    public float spawnTimeLeft;
    public int evoMaxLevel;

    public float coins;
    public float coinsPS;

    public int gems;

    public int gemsPurchased;
    private int gemsTotal;
    /// <summary>
    /// The getter works out the total from gems plus gemsPurchased each time it is read.
    /// </summary>
    public int GemsTotal 
    {
        get
        {
            return gems + gemsPurchased;
        }
        set
        {
            gemsTotal = value;
        }
    }

    /// <summary>
    /// Spends free gems first and takes only the remainder from purchased ones: with gems 3,
    /// gemsPurchased 10 and amount 5, gems drops to 0 and gemsPurchased to 8.
    /// </summary>
    public void GemsSpend(int amount)
    {
        if (gems >= amount)
        {
            gems -= amount;
        }
        else
        {
            amount -= gems;
            gems = 0;
            gemsPurchased -= amount;
        }
    }

    public float cheatedCoins;
    public int cheatedGems;

    public float dnaBankValue;

    public FBInfoStruct FBInfo;

    public int goldDNA;
    public int goldDNAActive;//1-yes, 0-no

    public int worldResets;
    public int purchaseLevel;//checks the level when user made a purchase

    public TutorialStep tutorialStep;

    public int rewardVideosLeft;
    public float rewardVideoCooldown;

    public bool isLocChanged;//check if user change localize manually
    public LocaleType locSetup;

    public bool isRateUs;

    public bool betaReward1Collected;//beta players reward, 1st gift for competition

    public Incubator incubator;

    public QuestDataStruct questData;
    public TaskStruct taskData;

    public UpgradesStruct upgradesData;
    public VaultReminderStruct vaultReminder;

    public DailyRewardStruct dailyReward;
    public OffersStruct offerData;

    public int maxCreaturesNum;
    public float boostX2Cooldown;
    public float mergerCooldown;
    public WorldStruct[] worldData;
    public WorldStruct[] worldDataCulture;
    public WorldStruct[] worldDataWar;
    public int worldUnlocked;

    public BranchType currentBranch;

    public BonusTimersStruct bonusTimers;

    public bool[] creaturesInvent;
    public bool[] creaturesInventCulture;
    public bool[] creaturesInventWar;

    public bool[] creaturesUnlocked;
    public bool[] creaturesUnlockedOld;

    //used for deactivation of 240 creature chance to drop after ad rewards
    public int creaturesUnlockedAdBuy;//1-purchased

    public bool newCreatureUnlocked;

    //stats
    public int[] creaturesPurchased;
    public int[] creaturesPurchasedCoins;

    public bool firstEggClicked;
    public bool secondEggClicked;

    public bool mergedFirstTime;

    public int level30mergedTimes;//used for Evil Evo in war branch

    public bool branchTutorialShowed;

    //audio
    public float musicVolume;
    public bool isMusicSetUp;

    public bool soundMuted;
    public bool musicMuted;

    public bool dynamicLinkRewardClaimed;

    public bool xMasGift2018Taken;//stats

    string fileName;

    //remote save server, set by the host
    public static string serverUrl = "https://203.0.113.10:5432/evol";

    /// <summary>
    /// Logs an error but still returns null when no instance has registered yet, so callers that
    /// run before this component's Awake can receive null.
    /// </summary>
    public static PersistentDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogError("PersistentDataManager not present in the scene. Please add GameManager object");
            }
            return instance;
        }
    }
    private static PersistentDataManager instance = null;

    void Awake()
    {
        // DontDestroyOnLoad runs before the duplicate check. The first instance therefore survives
        // scene loads, while any later copy is destroyed and leaves the registered instance and
        // its loaded data as they were.
        DontDestroyOnLoad(this);
        if (instance != null)
        {
            Destroy(gameObject);
            Debug.LogWarning("More than one PersistentDataManager in the scene");
            return;
        }
        instance = this;

        // The path must be set before Load, because Load and Save both read fileName.
        fileName = Application.persistentDataPath + "/state.json";
        Load();

        // Both flags are cleared after loading; they are non-serialized, so the file never
        // restores them.
        flaggedToDeath = false;
        skipRemoteSave = false;
    }

    /// <summary>
    /// Sums the nine epic upgrade counters. GetUpgradesNumber includes this total, and upgradesEpic
    /// quests read it as their progress.
    /// </summary>
    public int GetEpicUpgradesNumber()
    {
        return upgradesData.upgradeWorldCapacity
              + upgradesData.eggQualityEpic
              + upgradesData.upgradex10chance
              + upgradesData.upgradePigValue
              + upgradesData.upgradeComboLine
              + upgradesData.upgradeCost
              + upgradesData.upgradeDNABonus
              + upgradesData.upgradeDNADrop
              + upgradesData.upgradeComboMult;
    }

    /// <summary>
    /// Counts the ordinary upgrade counters plus every epic one; upgrades quests use this sum as
    /// their progress.
    /// </summary>
    public int GetUpgradesNumber()
    {
        return upgradesData.merger
               + upgradesData.eggSpawn
               + upgradesData.piggyBank

               + upgradesData.upgradeWorld1
               + upgradesData.upgradeWorld2
               + upgradesData.upgradeWorld3
               + upgradesData.upgradeWorld4
               + upgradesData.upgradeWorld5
               + upgradesData.upgradeWorld6
               + upgradesData.upgradeWorld7

               + upgradesData.eggQuality
               + upgradesData.tapPower


               + GetEpicUpgradesNumber();

    }

    /// <summary>
    /// Set by ResetSavedData so that the save in OnDestroy cannot rewrite the file that was just
    /// deleted.
    /// </summary>
    [System.NonSerializedAttribute]
    public bool flaggedToDeath;

    /// <summary>
    /// Suppresses only the upload in Save; the local file is still written.
    /// </summary>
    [System.NonSerializedAttribute]
    public bool skipRemoteSave;

    public void Save()
    {
        if (flaggedToDeath)
        {
            return;
        }

        //no save if player just loads the game
        if (tutorialStep < TutorialStep.beforeClickShop)
        {
            return;
        }

        // Stamped with local DateTime ticks just before serializing, so both the file and the
        // upload carry the moment of saving.
        lastLoginTime = DateTime.Now.Ticks;

        // ToJson writes only this component's serializable fields, which is why the two
        // NonSerialized flags above never reach the file.
        var dataToSave = JsonUtility.ToJson(this);
        File.WriteAllText(fileName, dataToSave);

        Debug.Log("Saving data to file: " + fileName);

        if (FBInfo.isLoggedIn && !skipRemoteSave)
        {
            Post(dataToSave);
        }

    }
	
	/// <summary>
	/// Overwrites fields in place from the file, and fields missing from the JSON keep their
	/// current values. A missing, unreadable or empty file leaves every field unchanged, and a
	/// parse failure is only logged.
	/// </summary>
	public void Load()
	{
        if (!File.Exists(fileName)) {
            return;
        }
        
		string dataToLoad = string.Empty;
		try {
			dataToLoad = File.ReadAllText(fileName);
		} catch (Exception) {
			Debug.Log("Persistent data missing");
		}
		
		if (dataToLoad != string.Empty) {
		
			try {
				JsonUtility.FromJsonOverwrite(dataToLoad, this);
			} catch (Exception) {
				Debug.Log("Persistent data corrupted"); 
			}
		}
	}

    /// <summary>
    /// Deleting the file alone is not enough: the flag stops every later Save on this instance,
    /// including the one in OnDestroy.
    /// </summary>
    public void ResetSavedData()
    {
        if (File.Exists(fileName))
            File.Delete(fileName);

        flaggedToDeath = true;
    }

    public bool IsDataSaved()
    {
        if (File.Exists(fileName))
        {
            return true;
        }
        return false;
    }

    void OnDestroy()
    {
        Save();
    }

    /// <summary>
    /// Sends the JSON as the request body to serverUrl, with the Facebook user id as the user_id
    /// query parameter. The callback reads the response text and discards it.
    /// </summary>
    public void Post(string json)
    {
        HttpClient client = new HttpClient();
        StringContent content = new StringContent(json);
        client.Post(new System.Uri(serverUrl + "?user_id=" + FBInfo.userId), content, HttpCompletionOption.AllResponseContent,
                response => {
                    var s = response.ReadAsString();
                },
                null);
    }
}
