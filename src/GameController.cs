/*
 * Runs the core loop of an idle merge game: eggs spawn on a timer into world 0, two equal
 * creatures merge into the next level, and each live creature's income adds into
 * PersistentDataManager.Instance.coinsPS. Live GameObjects sit in three [world, slot] grids, one
 * per branch, mirrored by saved level records and per-world counts that every spawn, merge and
 * reset must update together. Start calls FillInitialData, which writes a fresh save or respawns
 * saved creatures and credits offline time; until it ends, isDataInitialized stays false and
 * spawns skip sounds, milestones and rewards. Update and FixedUpdate drive timers, offers and
 * swipe navigation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evolution;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class GameController : MonoBehaviour {
    public Text debugText;

    public UIIngame _uiIngame;
    public Tutorial _tutorial;

    /// <summary>
    /// Used as a counter, not a flag. PopEggs raises it by one for its whole run and lowers it at
    /// the end, and FixedUpdate only acts on a swipe while it is zero, so any nonzero count blocks
    /// swipe navigation between worlds.
    /// </summary>
    public int isGui;

    /// <summary>
    /// Movement area given to creatures spawned while firstEggClicked or secondEggClicked is still
    /// false, so the opening creatures stay in one small area instead of the full world.
    /// </summary>
    public Collider2D firstEggBounds;

    /// <summary>
    /// One collider per world, indexed by world number. SpawnEgg and SpawnCreatureAtRandomPos pick
    /// random points inside its bounds, its parent transform becomes the creature's parent, and its
    /// length decides how many worlds of save data FillInitialData keeps. The Culture and War
    /// arrays play the same role for worlds 5 and above in those branches.
    /// </summary>
    public Collider2D[] worldBounds;
    public Collider2D[] worldBoundsCulture;
    public Collider2D[] worldBoundsWar;

    public GameObject branchedWorldsContainer;

    public Collider2D spawnBounds;
    public Collider2D firstEggSpawnBounds;

    public GameObject highlightFX;
    public GameObject worldTransferFX;
    public GameObject coinTextFX;

    /// <summary>
    /// Indexed by creature level, with index 0 being the egg that SpawnEgg instantiates. Its length
    /// sizes every inventory array in FillInitialData, and CheckFuse refuses to merge a creature
    /// already at the last index.
    /// </summary>
    public GameObject[] creaturesPrefab;
    public GameObject[] creaturesPrefabCulture;
    public GameObject[] creaturesPrefabWar;

    /// <summary>
    /// Live creatures per [world, slot], allocated 7 by 20 in Awake. A slot index equals the
    /// creature's creatureId and the index of its level record in worldData[world].creaturesArray;
    /// a null entry means the slot is free for the next spawn.
    /// </summary>
    public GameObject[,] creaturesArray;
    public GameObject[,] creaturesArrayCulture;
    public GameObject[,] creaturesArrayWar;

    public float initialCoins;
    public float initialGems;

    /// <summary>
    /// Scratch value overwritten by each SpawnEgg and SpawnCreature call; nothing reads it between
    /// calls.
    /// </summary>
    private Vector2 spawnPosition;
    /// <summary>
    /// When rewardVideosLeft reaches 0, Update counts rewardVideoCooldown down and divides it by
    /// REWARD_COOLDOWN to fill the timer bar; at zero the count refills to REWARD_VIDEO_MAX.
    /// </summary>
    public float REWARD_COOLDOWN;
    public int REWARD_VIDEO_MAX;
    public float VIDEO_OFFER_START_COOLDOWN;
    /// <summary>
    /// Kept only in memory, so it restarts at 0 each session. Each offer shown adds 60 seconds to
    /// the wait before the next one, up to the 180-second cap in Update.
    /// </summary>
    private int videoOffersShown = 0;

    /// <summary>
    /// Percent of extra coins per active gold DNA in AddCoins, on top of upgradeDNABonus.
    /// </summary>
    public int GOLD_DNA_MULTIPLIER;
    /// <summary>
    /// Base probability compared with Random.value in SpawnCreature; each upgradeDNADrop level adds
    /// 0.01 to it.
    /// </summary>
    public float GOLD_DNA_SPAWN_CHANCE;

    public float MERGER_COOLDOWN;

    public PersistentDataManager _dataManager;

    /// <summary>
    /// Set by RefreshAfterSleep from the saved login time, then read by CheckPiggy, the cooldown
    /// reductions and PopulateEggsAfterSleep in the same pass.
    /// </summary>
    public long offlineTimeInSeconds;
    public float eggTime;

    /// <summary>
    /// False from Awake until FillInitialData finishes. While false, spawns of restored creatures
    /// play no bubble sound, grant no milestones, gold DNA or vault gems, and RefreshAfterSleep
    /// stops before repopulating eggs.
    /// </summary>
    private bool isDataInitialized = false;
    /// <summary>
    /// True while the camera tween of SwitchWorld runs; SwitchWorld ignores new requests until the
    /// tween's OnComplete clears it.
    /// </summary>
    private bool isSwitchingWorld = false;
    /// <summary>
    /// SwitchWorld refuses to move the camera while this is true, so a creature held by the player
    /// is never carried out of view.
    /// </summary>
    public bool isDraggingCreature = false;
    /// <summary>
    /// One-based: world index plus one. Grids are read at currentWorld - 1, and SwitchWorld
    /// compares worldID against currentWorld - 1 to skip a switch to the world already shown.
    /// </summary>
    public int currentWorld;

    public float videoOfferTimer;

    public static GameController instance;

    /// <summary>
    /// Egg interval before upgrades. Each eggSpawn upgrade level subtracts 0.5 seconds, so with 10
    /// and four levels the interval is 10 - 4 * 0.5 = 8 seconds.
    /// </summary>
    public float SPAWN_TIME_BASE = 10f;
    /// <summary>
    /// Lower bound for the saved maxCreaturesNum; FillInitialData raises the saved value to this
    /// when it is smaller. Slot arrays hold 20, so the capacity must stay at or below 20.
    /// </summary>
    int MAX_CREATURES = 16;
    public float BUY_EVO_MULTIPLIER = 1.5f;

    /// <summary>
    /// Sets the static instance in Awake so other scripts can reach it in their own Start, and
    /// builds the three grids before FillInitialData respawns saved creatures into them.
    /// </summary>
    private void Awake() {
        instance = this;
        // Seven worlds by twenty slots per branch; world indexes from the level formula must stay
        // below 7.
        creaturesArray = new GameObject[7, 20];
        creaturesArrayCulture = new GameObject[7, 20];
        creaturesArrayWar = new GameObject[7, 20];
        isDataInitialized = false;
    }

    // Use this for initialization
    void Start() {
        // FillInitialData runs before the egg checks below because it rebuilds worldData counts
        // from the respawned creatures.
        _dataManager = PersistentDataManager.Instance;

        _uiIngame.fullText.SetActive(false);
        _uiIngame.icoMerger.SetActive(false);

        FillInitialData();
        currentWorld = 1;
        // On a fresh install both checks can pass, yet only one egg spawns: the first SpawnEgg
        // raises worldData[0].creaturesNum to 1, so the second check sees a nonzero count and
        // skips.
        if (PersistentDataManager.Instance.firstEggClicked == false && PersistentDataManager.Instance.IsDataSaved() == false) {
            SpawnEgg();
        }

        if (PersistentDataManager.Instance.worldData[0].creaturesNum <= 0) {
            SpawnEgg();
        }

        // UI parts stay hidden until the matching level has been reached once; the
        // SpawnedSecondEvo, SpawnedFourthEvo, SpawnedFifthEvo and SpawnedSixthEvo methods show
        // them when those levels first spawn.
        if (PersistentDataManager.Instance.creaturesInvent[2] == false) {
            _uiIngame.spawnTimerImg.gameObject.transform.parent.gameObject.SetActive(false);
            _uiIngame.upperPanel.SetActive(false);
        }
        if (PersistentDataManager.Instance.creaturesInvent[2] == false) {
            _uiIngame.questButton.SetActive(false);
        }
        if (PersistentDataManager.Instance.creaturesInvent[4] == false) {
            _uiIngame.lowerPanel.SetActive(false);
        }
        if (PersistentDataManager.Instance.creaturesInvent[5] == false) {
            _uiIngame.upgradeButton.SetActive(false);
        }
        if (PersistentDataManager.Instance.creaturesInvent[6] == false) {
            _uiIngame.boostsButton.SetActive(false);
            _uiIngame.dnaBankPanel.gameObject.SetActive(false);
        }

        _uiIngame.uiMerger.SetActive(false);
        // The merger appears from the second unlocked world on, and the tanks below unlock one per
        // world reached, up to three.
        if (PersistentDataManager.Instance.worldUnlocked >= 2) {
            _uiIngame.uiMerger.SetActive(true);
        }

        if (PersistentDataManager.Instance.worldUnlocked >= 1) {
            PersistentDataManager.Instance.incubator.tanks[0].unlocked = true;
        }
        if (PersistentDataManager.Instance.worldUnlocked >= 2) {
            PersistentDataManager.Instance.incubator.tanks[1].unlocked = true;
        }
        if (PersistentDataManager.Instance.worldUnlocked >= 3) {
            PersistentDataManager.Instance.incubator.tanks[2].unlocked = true;
        }

        // A boost cooldown at or below zero means no x2 boost is running, so its indicator is
        // hidden.
        if (PersistentDataManager.Instance.boostX2Cooldown <= 0f) {
            _uiIngame.uiBoostX2.SetActive(false);
        }

        if (PersistentDataManager.Instance.mergerCooldown <= 0f) {
            _uiIngame.uiMergerTimer.SetActive(false);
            if (PersistentDataManager.Instance.worldUnlocked >= 2) {
                _uiIngame.icoMerger.SetActive(true);
            }
        }

        _uiIngame.RefreshCoinsPSValue();
        // Zeroed after FillInitialData has already reduced it by the offline time, so every launch
        // starts with the video cooldown cleared.
        PersistentDataManager.Instance.rewardVideoCooldown = 0f;


        // The 0.5 volume default is written once; isMusicSetUp keeps later launches from
        // overwriting a volume the player changed.
        if (PersistentDataManager.Instance.isMusicSetUp == false) {
            PersistentDataManager.Instance.musicVolume = 0.5f;
            PersistentDataManager.Instance.isMusicSetUp = true;
        }

        _uiIngame.RefreshGemsValue();

        SoundManager.Instance.PlayMusic("music");
        SoundManager.Instance.ToggleMusic();
        SoundManager.Instance.ToggleMute();

        Localizator.instance.SwitchFont();
    }

    /// <summary>
    /// Aligns saved arrays with the scene's configuration, then either writes a fresh save or
    /// rebuilds the scene from the saved one. All writes go to PersistentDataManager.Instance, and
    /// the respawn path relies on the grids from Awake and on isDataInitialized still being false.
    /// </summary>
    private void FillInitialData() {
        int worldNum = worldBounds.Length;
        // Resizing keeps existing entries and fills new ones with defaults, so adding worlds or
        // prefabs in the scene extends an old save without losing its data.
        Array.Resize(ref PersistentDataManager.Instance.worldData, worldNum);
        Array.Resize(ref PersistentDataManager.Instance.worldDataCulture, worldNum);
        Array.Resize(ref PersistentDataManager.Instance.worldDataWar, worldNum);

        if (PersistentDataManager.Instance.maxCreaturesNum < MAX_CREATURES) {
            PersistentDataManager.Instance.maxCreaturesNum = MAX_CREATURES;
        }

        for (int worldIndex = 0; worldIndex < worldNum; worldIndex++) {
            // Each world's level records are fixed at 20 to match the 20 slots per world in the
            // grids.
            Array.Resize(ref PersistentDataManager.Instance.worldData[worldIndex].creaturesArray, 20);
            Array.Resize(ref PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray, 20);
            Array.Resize(ref PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray, 20);
        }

        int creaturesPrefabLength = creaturesPrefab.Length;
        Array.Resize(ref PersistentDataManager.Instance.creaturesInvent, creaturesPrefabLength);
        Array.Resize(ref PersistentDataManager.Instance.creaturesInventCulture, creaturesPrefabLength);
        Array.Resize(ref PersistentDataManager.Instance.creaturesInventWar, creaturesPrefabLength);
        Array.Resize(ref PersistentDataManager.Instance.creaturesUnlocked, creaturesPrefabLength);
        Array.Resize(ref PersistentDataManager.Instance.creaturesUnlockedOld, creaturesPrefabLength);
        Array.Resize(ref PersistentDataManager.Instance.creaturesPurchased, creaturesPrefabLength);
        Array.Resize(ref PersistentDataManager.Instance.creaturesPurchasedCoins, creaturesPrefabLength);

        // The incubator always holds six tanks; Start and the UnlockedWorld methods unlock the
        // first three by index.
        Array.Resize(ref PersistentDataManager.Instance.incubator.tanks, 6);

        // Zeroed because every respawned creature adds its own coinsPS again in SpawnCreature;
        // without this, income would double on each launch.
        PersistentDataManager.Instance.coinsPS = 0f;

        //fill data from scratch
        if (PersistentDataManager.Instance.IsDataSaved() == false) {
            // Fresh save: the tutorial starts from its first step, except that a save reached
            // through a world reset skips the tutorial.
            Debug.Log("Filling initial data");

            PersistentDataManager.Instance.tutorialStep = TutorialStep.init;

            if(PersistentDataManager.Instance.worldResets > 0) {
                PersistentDataManager.Instance.tutorialStep = TutorialStep.disable;
            }

            PersistentDataManager.Instance.worldUnlocked = 0;
            PersistentDataManager.Instance.purchaseLevel = 1;
            PersistentDataManager.Instance.firstEggClicked = false;
            PersistentDataManager.Instance.secondEggClicked = false;

            PersistentDataManager.Instance.taskData.currentTask = 6;

            // Clears every inventory, unlock and purchase entry up to the prefab count, so a
            // reused save starts with no creatures seen.
            for (int i = 0; i < creaturesPrefabLength; i++) {
                PersistentDataManager.Instance.creaturesInvent[i] = false;
                PersistentDataManager.Instance.creaturesInventCulture[i] = false;
                PersistentDataManager.Instance.creaturesInventWar[i] = false;

                PersistentDataManager.Instance.creaturesUnlocked[i] = false;
                PersistentDataManager.Instance.creaturesUnlockedOld[i] = false;
                PersistentDataManager.Instance.creaturesPurchased[i] = 0;
                PersistentDataManager.Instance.creaturesPurchasedCoins[i] = 0;
            }

            // A level of -1 marks an empty slot in the saved records; only slots below
            // maxCreaturesNum are cleared here.
            for (int worldIndex = 0; worldIndex < worldNum; worldIndex++) {
                PersistentDataManager.Instance.worldData[worldIndex].creaturesNum = 0;
                PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesNum = 0;
                PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesNum = 0;

                for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
                    PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[creaturePos].level = -1;
                    PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[creaturePos].level = -1;
                    PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[creaturePos].level = -1;
                }
            }

            // The first egg interval uses the full base time, ignoring egg spawn upgrades.
            PersistentDataManager.Instance.spawnTimeLeft = SPAWN_TIME_BASE;

            // Ticks of local time, later compared with DateTime.Now.Ticks in RefreshAfterSleep to
            // measure time away.
            PersistentDataManager.Instance.lastLoginTime = System.DateTime.Now.Ticks;
            offlineTimeInSeconds = 0;
            PersistentDataManager.Instance.rewardVideosLeft = REWARD_VIDEO_MAX;
            PersistentDataManager.Instance.rewardVideoCooldown = 0f;
        } else {
            //spawn creatures from data
            if (PersistentDataManager.Instance.spawnTimeLeft > SPAWN_TIME_BASE) {
                // A saved timer longer than the base interval is cut back to it, which also bounds
                // the egg progress bar in Update.
                PersistentDataManager.Instance.spawnTimeLeft = SPAWN_TIME_BASE;
            }

            for (int worldIndex = 0; worldIndex < worldNum; worldIndex++) {
                // Slots from maxCreaturesNum up to 20 are cleared with their id reset, so a record
                // beyond the current capacity can never be respawned.
                for (var tempCreaturePos = PersistentDataManager.Instance.maxCreaturesNum; tempCreaturePos < 20; tempCreaturePos++) {
                    PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[tempCreaturePos].level = -1;
                    PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[tempCreaturePos].id = tempCreaturePos;

                    PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[tempCreaturePos].level = -1;
                    PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[tempCreaturePos].id = tempCreaturePos;

                    PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[tempCreaturePos].level = -1;
                    PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[tempCreaturePos].id = tempCreaturePos;
                }
                // A world saved with no creatures has all 20 records wiped, including any stale
                // levels beyond capacity.
                if (PersistentDataManager.Instance.worldData[worldIndex].creaturesNum == 0) {
                    for (var tempCreaturePos = 0; tempCreaturePos < 20; tempCreaturePos++) {
                        PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[tempCreaturePos].level = -1;
                        PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[tempCreaturePos].id = tempCreaturePos;
                    }
                }
                if (PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesNum == 0) {
                    for (var tempCreaturePos = 0; tempCreaturePos < 20; tempCreaturePos++) {
                        PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[tempCreaturePos].level = -1;
                        PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[tempCreaturePos].id = tempCreaturePos;
                    }
                }
                if (PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesNum == 0) {
                    for (var tempCreaturePos = 0; tempCreaturePos < 20; tempCreaturePos++) {
                        PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[tempCreaturePos].level = -1;
                        PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[tempCreaturePos].id = tempCreaturePos;
                    }
                }

                //temporary eggs
                if (worldIndex > 0) {
                    // Eggs (level 0) saved in any world other than world 0 are dropped rather than
                    // respawned.
                    for (int creaturePos = 0; creaturePos < 20; creaturePos++) {
                        if (PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[creaturePos].level == 0) {
                            PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[creaturePos].level = -1;
                        }
                    }
                }

                // Counts are zeroed before respawning because SpawnCreature increments them for
                // each creature it places. Each saved level is also set to -1 before its spawn, so
                // the record SpawnCreature writes into the slot it picks is the one that stands.
                PersistentDataManager.Instance.worldData[worldIndex].creaturesNum = 0;
                PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesNum = 0;
                PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesNum = 0;
                for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
                    if (PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[creaturePos].level >= 0) {
                        int level = PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[creaturePos].level;
                        PersistentDataManager.Instance.worldData[worldIndex].creaturesArray[creaturePos].level = -1;
                        SpawnCreatureAtRandomPos(level, creaturePos);
                    }
                    // Culture and War records are only respawned for worlds 5 and above, the only
                    // worlds with branched creatures.
                    if (worldIndex > 4) {
                        if (PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[creaturePos].level >= 0) {
                            int level = PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[creaturePos].level;
                            PersistentDataManager.Instance.worldDataCulture[worldIndex].creaturesArray[creaturePos].level = -1;
                            SpawnCreatureAtRandomPos(level, creaturePos, BranchType.culture);
                        }
                    }
                    if (worldIndex > 4) {
                        if (PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[creaturePos].level >= 0) {
                            int level = PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[creaturePos].level;
                            PersistentDataManager.Instance.worldDataWar[worldIndex].creaturesArray[creaturePos].level = -1;
                            SpawnCreatureAtRandomPos(level, creaturePos, BranchType.war);
                        }
                    }
                }
            }

            //aux functions
            RefreshAfterSleep();
            NotificationManager.instance.ResetLocalNotifications();
            // Called here instead of inside RefreshAfterSleep, which returns before its own egg
            // step while isDataInitialized is false. A save where the first egg was never clicked
            // gets no offline eggs.
            if (PersistentDataManager.Instance.firstEggClicked == true) {
                PopulateEggsAfterSleep();
            }

            // Integer division inside the floor. With evoMaxLevel 14: (14 - 1) / 6 = 2, then 2 + 1
            // + 1 = 4, and 14 - 4 - 1 = 9.
            PersistentDataManager.Instance.creaturesUnlockedAdBuy = PersistentDataManager.Instance.evoMaxLevel - (Mathf.FloorToInt((PersistentDataManager.Instance.evoMaxLevel - 1) / 6) + 1 + 1) - 1;

            _tutorial.SetState();

            _uiIngame.uiUpgrade.OnStartInit();

            // Restores the branch view the player last chose, passing the enum as its int index.
            _uiIngame.SwitcherContainer.OnSwitchButton((int)PersistentDataManager.Instance.currentBranch);
        }

        //temp fix for old gemCost parameter for oldusers
        PersistentDataManager.Instance.upgradesData.upgradeWorld1Step = 30;
        // These steps are written on every launch, so whatever a save held for them never
        // survives.
        PersistentDataManager.Instance.upgradesData.upgradeWorld2Step = 30;
        PersistentDataManager.Instance.upgradesData.upgradeWorld3Step = 30;
        PersistentDataManager.Instance.upgradesData.upgradeWorld4Step = 30;
        PersistentDataManager.Instance.upgradesData.upgradeWorld5Step = 30;
        PersistentDataManager.Instance.upgradesData.upgradeWorld6Step = 30;
        PersistentDataManager.Instance.upgradesData.upgradeWorld7Step = 30;

        PersistentDataManager.Instance.upgradesData.upgradeCostStep = 5;

        // A purchase level of zero or below is raised to 1 for any save, new or old.
        if(PersistentDataManager.Instance.purchaseLevel <= 0) {
            PersistentDataManager.Instance.purchaseLevel = 1;
        }

        PersistentDataManager.Instance.launchedTimes++;

        // From here on spawns count as player actions: sounds, milestones, gold DNA and vault gems
        // apply.
        isDataInitialized = true;
    }

    /// <summary>
    /// Converts time away into eggs for world 0. eggTime is first compared with the saved timer,
    /// then with the upgraded interval; each SpawnEgg resets spawnTimeLeft to the full interval, so
    /// every pass subtracts a full interval. With interval 9, 30 seconds away and 4 seconds left:
    /// eggs at 30 and 21, then 12 - 9 = 3, and the timer becomes 9 - 3 = 6.
    /// </summary>
    private void PopulateEggsAfterSleep() {
        if (PersistentDataManager.Instance.worldData[0].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
            return;
        }

        eggTime = offlineTimeInSeconds;

        // A negative timer is reset to 0 so the comparison below and the final clamp start from a
        // valid value.
        if(PersistentDataManager.Instance.spawnTimeLeft < 0f) {
            Debug.Log("Something went wrong! _dataManager.spawnTimeLeft < 0!!!");
            PersistentDataManager.Instance.spawnTimeLeft = 0f;
        }

        if (eggTime >= PersistentDataManager.Instance.spawnTimeLeft) {
            while (eggTime >= SPAWN_TIME_BASE - PersistentDataManager.Instance.upgradesData.eggSpawn * 0.5f && PersistentDataManager.Instance.worldData[0].creaturesNum < PersistentDataManager.Instance.maxCreaturesNum) {
                SpawnEgg();
                eggTime -= PersistentDataManager.Instance.spawnTimeLeft;
            }
        }
        // Leftover time shortens the running timer; the clamp keeps it between 0 and
        // SPAWN_TIME_BASE when the leftover exceeds it.
        PersistentDataManager.Instance.spawnTimeLeft -= eggTime;
        PersistentDataManager.Instance.spawnTimeLeft = Mathf.Clamp(PersistentDataManager.Instance.spawnTimeLeft, 0f, SPAWN_TIME_BASE);
    }

    /// <summary>
    /// Skips time forward: grants coins for the period, shortens the video and boost cooldowns,
    /// saves, plays the warp effect and fills world 0 with eggs. The part covered by a running x2
    /// boost earns double; with 5 coins per second, 3600 seconds and 600 seconds of boost left,
    /// 3000 * 5 + 600 * 10 = 21000 coins.
    /// </summary>
    public void Timewarp(float timeInSeconds) {
        float tempBoostTime = Mathf.Clamp(PersistentDataManager.Instance.boostX2Cooldown, 0f, timeInSeconds);
        float coinsGain = (timeInSeconds - tempBoostTime) * PersistentDataManager.Instance.coinsPS;
        coinsGain += tempBoostTime * PersistentDataManager.Instance.coinsPS * 2f;
        PersistentDataManager.Instance.coins += coinsGain;
        _uiIngame.RefreshCoinsValue();

        // These cooldowns are not clamped here and may go below zero; Update and the UI checks
        // treat zero or less as finished.
        PersistentDataManager.Instance.rewardVideoCooldown -= timeInSeconds;

        PersistentDataManager.Instance.boostX2Cooldown -= timeInSeconds;

        PersistentDataManager.Instance.Save();

        _uiIngame.WarpFXActivate();

        PopulateEggsAfterWarp(timeInSeconds);
    }

    /// <summary>
    /// Unlike PopulateEggsAfterSleep, ignores the elapsed time and fills every free slot up to
    /// maxCreaturesNum; with 16 slots and 11 creatures, five eggs spawn.
    /// </summary>
    private void PopulateEggsAfterWarp(float timeInSeconds) {
        if (PersistentDataManager.Instance.worldData[0].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
            return;
        }

        int eggNum = PersistentDataManager.Instance.maxCreaturesNum - PersistentDataManager.Instance.worldData[0].creaturesNum;

        for(int i = 0; i < eggNum; i++) {
            SpawnEgg();
        }
    }

    /// <summary>
    /// Turns time away into offline effects. Runs once from FillInitialData at launch and again
    /// from OnApplicationPause on resume. Coins, rewards, offers and cooldowns apply on both
    /// passes; the ad timer only on the launch pass, and egg repopulation and the income label only
    /// on the resume pass.
    /// </summary>
    private void RefreshAfterSleep() {
        // DateTime ticks are 100 nanoseconds, so dividing by 10,000,000 gives whole seconds. A
        // clock set back gives a negative span, which is clamped to 0.
        long secondsSinceLastLogin = (System.DateTime.Now.Ticks - PersistentDataManager.Instance.lastLoginTime) / 10000000;
        Debug.Log("Last activity was " + secondsSinceLastLogin + " seconds ago");
        if (secondsSinceLastLogin < 0) {
            secondsSinceLastLogin = 0;
        }

        offlineTimeInSeconds = secondsSinceLastLogin;
        #region offline earnings

        // Before the first egg is clicked no offline gains, rewards or cooldown reductions happen,
        // though offlineTimeInSeconds is still stored.
        if (PersistentDataManager.Instance.firstEggClicked == false) {
            return;
        }

        //1) check piggy

        CheckPiggy();

        //2) check daily rewards

        DailyRewardController.instance.CheckRewards();
        
        //check video offers
        OffersManager.instance.CheckOffers();

        // The ad timer is shortened only during the launch pass, while isDataInitialized is still
        // false.
        if (isDataInitialized == false) {
            AdManager.instance.adGCDTimer -= offlineTimeInSeconds;
        }
        
        PersistentDataManager.Instance.rewardVideoCooldown -= offlineTimeInSeconds;
        PersistentDataManager.Instance.boostX2Cooldown -= offlineTimeInSeconds;
        // The merger cooldown is clamped at 0 and its ready icon restored from the second unlocked
        // world on, the same handling Update uses when it runs out live.
        PersistentDataManager.Instance.mergerCooldown -= offlineTimeInSeconds;
        if (PersistentDataManager.Instance.mergerCooldown < 0f) {
            PersistentDataManager.Instance.mergerCooldown = 0f;
            _uiIngame.uiMergerTimer.SetActive(false);
            if (PersistentDataManager.Instance.worldUnlocked >= 2) {
                _uiIngame.icoMerger.SetActive(true);
            }
        }

        // Offline time only counts toward the next video offer once an offer has been shown this
        // session and its button is closed.
        if (videoOffersShown > 0 && _uiIngame.uiVideoOfferButton.activeSelf == false) {
            videoOfferTimer += offlineTimeInSeconds;
        }

        //timed offers
        if (PersistentDataManager.Instance.offerData.starterOfferShowed == true) {
            // Timed offers are shortened only while time remains, so each can end below zero by at
            // most one absence.
            if (PersistentDataManager.Instance.offerData.starterOfferTimeLeft > 0f) {
                PersistentDataManager.Instance.offerData.starterOfferTimeLeft -= offlineTimeInSeconds;
            }
        }

        if (PersistentDataManager.Instance.offerData.weeklyOfferShowed == true) {
            if (PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft > 0f) {
                PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft -= offlineTimeInSeconds;
            }
        }
        #endregion

        // On the launch pass FillInitialData handles eggs itself, so the rest runs only on resume.
        if (isDataInitialized == false) {
            return;
        }

        // On resume, eggs are added only once the tutorial has reached the shop step or later.
        if(PersistentDataManager.Instance.tutorialStep >= TutorialStep.beforeClickShop) {
            PopulateEggsAfterSleep();
        }

        _uiIngame.RefreshCoinsPSValue();
    }

    /// <summary>
    /// Pays offline coins when the piggy bank upgrade is owned. Time counts up to 1800 seconds per
    /// piggyBank level, at a tenth of coinsPS times (upgradePigValue + 1), doubled while the boost
    /// lasts. Piggy 2, 7200 seconds away, 10 coins per second, pig value 1 and no boost: 3600 * 10
    /// * 0.1 * 2 = 7200 coins.
    /// </summary>
    private void CheckPiggy() {
        if (PersistentDataManager.Instance.upgradesData.piggyBank > 0) {
            float tempOfflineTimeInSeconds = Mathf.Clamp(offlineTimeInSeconds, 0, PersistentDataManager.Instance.upgradesData.piggyBank * 1800);
            float tempBoostTime = Mathf.Clamp(PersistentDataManager.Instance.boostX2Cooldown, 0f, tempOfflineTimeInSeconds);

            float coinsGain = (tempOfflineTimeInSeconds - tempBoostTime) * (PersistentDataManager.Instance.coinsPS * 0.1f * (PersistentDataManager.Instance.upgradesData.upgradePigValue + 1));
            coinsGain += tempBoostTime * (PersistentDataManager.Instance.coinsPS * 2f * 0.1f * (PersistentDataManager.Instance.upgradesData.upgradePigValue + 1));

            //if piggy is bigger than 1 min
            if (offlineTimeInSeconds > 60 && PersistentDataManager.Instance.creaturesInvent[2] == true) {
                _uiIngame.uiPig.Init(coinsGain);
            }
            // Coins are credited whether or not the popup was shown; the popup only needs more
            // than 60 seconds away and level 2 seen.
            PersistentDataManager.Instance.coins += coinsGain;
            _uiIngame.RefreshCoinsValue();
        }
    }

    /// <summary>
    /// Reads the first touch each physics step and switches worlds when a vertical drag moves fast
    /// enough. Only runs once a second world is unlocked and while isGui is zero.
    /// </summary>
    private void FixedUpdate() {
        if (Input.touchCount == 0) {
            return;
        }
        if (PersistentDataManager.Instance.worldUnlocked == 0) {
            return;
        }
        Touch touch = Input.touches[0];
        if (touch.phase == TouchPhase.Moved) {
            if (isGui == 0) {
                float yDelta = touch.deltaPosition.y;

                float absDelta = Mathf.Abs(yDelta);

                // The delta is per step, so the threshold is a speed: on a screen 1920 pixels
                // tall, more than 192 pixels in one step.
                if (absDelta > Screen.currentResolution.height * 0.1f) {
                    // Dividing by its absolute value turns the delta into 1 or -1, so one swipe
                    // moves exactly one world.
                    yDelta /= absDelta;

                    // A swipe with positive delta lowers the world index. From currentWorld 3
                    // (index 2), that gives 2 - 1 = 1; the clamp keeps the result between world 0
                    // and the last unlocked world.
                    int tempWorldID = Mathf.Clamp(currentWorld - 1 - (int)yDelta, 0, PersistentDataManager.Instance.worldUnlocked);
                    SwitchWorld(tempWorldID);
                }
            }
        }
    }

    /// <summary>
    /// Per-frame driver for the egg timer, the reward video refill, the video offer, play time, the
    /// starter offer and the merger cooldown. Most state lives in PersistentDataManager.Instance,
    /// so it persists through Save calls made elsewhere.
    /// </summary>
    private void Update() {
        if (PersistentDataManager.Instance.firstEggClicked) {
            //spawn creatures
            if(PersistentDataManager.Instance.secondEggClicked && PersistentDataManager.Instance.mergedFirstTime) {
                // The egg timer only runs after the second egg is clicked and the first merge is
                // done; before that only tutorial actions spawn eggs.
                PersistentDataManager.Instance.spawnTimeLeft -= Time.deltaTime;
            }
            // With world 0 full the timer stays at or below zero, so an egg spawns the first frame
            // a slot frees up. Meanwhile the new-world icon is shown if the player is viewing
            // another world.
            if (PersistentDataManager.Instance.spawnTimeLeft <= 0f) {
                if(PersistentDataManager.Instance.worldData[0].creaturesNum < PersistentDataManager.Instance.maxCreaturesNum) {
                    SpawnEgg();
                } else {
                    if(_uiIngame.uiWorldSelector.icoNewWorld[0].activeSelf == false && currentWorld > 1) {
                        _uiIngame.uiWorldSelector.icoNewWorld[0].SetActive(true);
                    }
                }
            }
            // Progress is elapsed time over the upgraded interval: interval 9 with 3 seconds left
            // gives (9 - 3) / 9 ≈ 0.67.
            _uiIngame.spawnTimerImg.fillAmount = ((SPAWN_TIME_BASE - PersistentDataManager.Instance.upgradesData.eggSpawn * 0.5f) - PersistentDataManager.Instance.spawnTimeLeft) / (SPAWN_TIME_BASE - PersistentDataManager.Instance.upgradesData.eggSpawn * 0.5f);
        }

        //buy evolution buttons LOGIC
        if(PersistentDataManager.Instance.rewardVideosLeft == 0) { //need to wait until cover refilled
            // With no videos left, the cooldown runs and its bar shows; when it reaches zero all
            // REWARD_VIDEO_MAX videos come back at once.
            PersistentDataManager.Instance.rewardVideoCooldown -= Time.deltaTime;
            _uiIngame.buyEvoTimer.SetActive(true);
            if (PersistentDataManager.Instance.rewardVideoCooldown > 0f) {
                _uiIngame.buyEvoTimerProgress.fillAmount = PersistentDataManager.Instance.rewardVideoCooldown / REWARD_COOLDOWN;
            }
            if(PersistentDataManager.Instance.rewardVideoCooldown <= 0f) {
                PersistentDataManager.Instance.rewardVideoCooldown = 0f;
                PersistentDataManager.Instance.rewardVideosLeft = REWARD_VIDEO_MAX;
            }
        } else {
            _uiIngame.buyEvoTimer.SetActive(false);
        }

        //сweate video offer
        if (PersistentDataManager.Instance.evoMaxLevel > 6 && _uiIngame.uiVideoOfferButton.activeSelf == false) {
            // Offers start once a creature above level 6 has been seen. With a start cooldown of
            // 60, the first comes after 60 seconds, the second after 120, and every later one
            // after 180.
            videoOfferTimer += Time.deltaTime;
            if (videoOfferTimer >= Mathf.Clamp(VIDEO_OFFER_START_COOLDOWN + videoOffersShown * 60, 0f, 180f)){
                _uiIngame.uiVideoOfferButton.SetActive(true);
                videoOfferTimer = 0f;
                videoOffersShown++;
            }
        }

        //time played
        PersistentDataManager.Instance.timePlayed += Time.deltaTime;

        //starter offer
        if(PersistentDataManager.Instance.offerData.starterOfferClaimed == false) {
            // After an hour of play the starter offer opens once, with a one-hour window; the
            // first opening is saved immediately so a crash cannot show it twice.
            if (PersistentDataManager.Instance.timePlayed > 60f * 60f) {
                if(PersistentDataManager.Instance.offerData.starterOfferShowed == false) {
                    PersistentDataManager.Instance.offerData.starterOfferTimeLeft = 60f * 60f;
                    PersistentDataManager.Instance.offerData.starterOfferShowed = true;
                    PersistentDataManager.Instance.Save();
                }
                if(PersistentDataManager.Instance.offerData.starterOfferTimeLeft > 0f) {
                    PersistentDataManager.Instance.offerData.starterOfferTimeLeft -= Time.deltaTime;
                    _uiIngame.uiStarterOffer.SetActive(true);
                } else {
                    _uiIngame.uiStarterOffer.SetActive(false);
                }
            }
        }
        
        //merger timer
        if (PersistentDataManager.Instance.mergerCooldown > 0f) {
            // The label and bar are drawn before the cooldown shrinks; at zero the timer hides
            // and, from the second unlocked world on, the ready icon shows.
            _uiIngame.uiMergerTimerText.text = Evolution.Utils.SecondsToTimeFormatHMS(PersistentDataManager.Instance.mergerCooldown);
            _uiIngame.uiMergerProgressImage.GetComponent<Image>().fillAmount = PersistentDataManager.Instance.mergerCooldown / MERGER_COOLDOWN;
            PersistentDataManager.Instance.mergerCooldown -= Time.deltaTime;
            if (PersistentDataManager.Instance.mergerCooldown <= 0f) {
                PersistentDataManager.Instance.mergerCooldown = 0f;
                _uiIngame.uiMergerTimer.SetActive(false);
                if (PersistentDataManager.Instance.worldUnlocked >= 2) {
                    _uiIngame.icoMerger.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sums the coins returned by CoinExplode for every creature in the current world across all
    /// three branch grids, then shows the floored total in the combo label.
    /// </summary>
    public void StartCoinExplosion() {
        float totalCoins = 0f;
        for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
            GameObject creatureObject = creaturesArray[currentWorld - 1, creaturePos];
            if (creatureObject != null) {
                CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                totalCoins += cMover.CoinExplode();
            }
            creatureObject = creaturesArrayCulture[currentWorld - 1, creaturePos];
            if (creatureObject != null) {
                CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                totalCoins += cMover.CoinExplode();
            }
            creatureObject = creaturesArrayWar[currentWorld - 1, creaturePos];
            if (creatureObject != null) {
                CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                totalCoins += cMover.CoinExplode();
            }
        }

        _uiIngame.uiCombo.comboValueText.text = "+ " + Utils.RoundNumber(Mathf.Floor(totalCoins));
    }

    /// <summary>
    /// Puts one egg into world 0 at a random point and restarts the egg timer. Does nothing when
    /// world 0 is full, and marks the world full when this egg fills it.
    /// </summary>
    public void SpawnEgg() {
        if(PersistentDataManager.Instance.spawnTimeLeft < 0f) {
            PersistentDataManager.Instance.spawnTimeLeft = 0f;
        }

        if (PersistentDataManager.Instance.worldData[0].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
            return;
        }

        //find spawn position array
        int spawnIndexPos = 19;
        // Scans only the first 19 slots for a free one; if every one of them is taken, slot 19 is
        // used.
        for (int creaturePos = 0; creaturePos < 19; creaturePos++) {
            if (creaturesArray[0, creaturePos] == null) {
                spawnIndexPos = creaturePos;
                break;
            }
        }

        spawnPosition = Utils.RandomPointInBox(worldBounds[0].bounds.center, worldBounds[0].bounds.size);

        if (isDataInitialized && currentWorld < 2) {
            SoundManager.Instance.Play("bubble_spawn");
        }

        // The egg is parented under world 0's bounds parent and confined to world 0's bounds.
        GameObject eggInstance = Instantiate(creaturesPrefab[0], spawnPosition, Quaternion.identity, worldBounds[0].transform.parent);
        //bounds
        eggInstance.GetComponent<CreatureMover>().worldBounds = worldBounds[0];
        //tilemap
        foreach (Renderer r in eggInstance.GetComponentsInChildren<Renderer>(true)) {
            // Later slots draw lower: with 16 slots, the creature in slot 3 has each renderer's
            // sortingOrder reduced by 48.
            r.sortingOrder -= spawnIndexPos * PersistentDataManager.Instance.maxCreaturesNum;
        }

        eggInstance.GetComponent<CreatureMover>().creatureId = spawnIndexPos;
        creaturesArray[0, spawnIndexPos] = eggInstance;
        // Level 0 in the saved record marks an egg, so FillInitialData can respawn it.
        PersistentDataManager.Instance.worldData[0].creaturesArray[spawnIndexPos].level = 0;

        PersistentDataManager.Instance.worldData[0].creaturesNum++;

        // The timer restarts at the upgraded interval, so the next egg comes one full interval
        // after this one.
        PersistentDataManager.Instance.spawnTimeLeft = SPAWN_TIME_BASE - PersistentDataManager.Instance.upgradesData.eggSpawn * 0.5f;

        //fullText

        _uiIngame.fullText.SetActive(false);
        // The full label is hidden first and shown again only when this egg fills world 0.
        if (PersistentDataManager.Instance.worldData[0].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
            _uiIngame.uiWorldSelector.icoNewWorld[0].SetActive(true);

            _uiIngame.fullText.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the merger when its cooldown has run out; otherwise opens the speed-up window.
    /// </summary>
    public void OnMergerPressed() {
        if(PersistentDataManager.Instance.mergerCooldown <= 0f) {
            StartMerger();
        } else {
            _uiIngame.uiMergerSpeedup.Show();
        }
    }

    /// <summary>
    /// The cooldown starts before any egg pops, so a second press during the coroutine opens the
    /// speed-up window instead of starting a second run.
    /// </summary>
    public void StartMerger() {
        PersistentDataManager.Instance.mergerCooldown = MERGER_COOLDOWN;
        _uiIngame.uiMergerTimer.SetActive(true);
        _uiIngame.icoMerger.SetActive(false);
        //merge eggs on the 0 world
        StartCoroutine(PopEggs());
    }

    /// <summary>
    /// Coroutine that hatches each egg in world 0 one by one, 0.1 seconds apart, then merges equal
    /// pairs until none remain. It holds isGui raised for its whole run so the world cannot be
    /// swiped away mid-merge.
    /// </summary>
    IEnumerator PopEggs() {
        isGui++;

        float spawnDelay = 0.3f;

        //spawn eggs
        for (int i = 0; i < PersistentDataManager.Instance.maxCreaturesNum; i++) {
            GameObject creatureObject = creaturesArray[0, i];
            if (creatureObject != null) {
                CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                if (cMover != null) {
                    if (cMover.creatureLevel == 0) {
                        yield return new WaitForSeconds(0.1f);

                        spawnDelay -= 0.03f;
                        if (spawnDelay < 0.05f) {
                            spawnDelay = 0.05f;
                        }
                        
                        Vector2 creaturePos = cMover.gameObject.transform.position;
                        // Slot and saved record are freed and the count lowered before
                        // SpawnCreature runs, so the hatched creature can reuse this slot and
                        // world 0 does not count as full.
                        creaturesArray[0, cMover.creatureId] = null;
                        Destroy(cMover.gameObject);
                        PersistentDataManager.Instance.worldData[0].creaturesNum--;
                        PersistentDataManager.Instance.worldData[0].creaturesArray[cMover.creatureId].level = -1;
                        // The new level comes from CalcSpawnLevel on the egg; SpawnCreature places
                        // it in whatever world that level belongs to.
                        SpawnCreature(cMover.CalcSpawnLevel(), creaturePos, -1, BranchType.science);
                        GameObject fxInstance = Instantiate(highlightFX, creaturePos, Quaternion.identity, transform);
                        Destroy(fxInstance, 5f);

                        // The quest egg counter only counts while an egg quest is running and
                        // incomplete, and from level 2 on; the task counter always counts.
                        if(QuestManager.instance.GetCurrentQuestData().taskType == TaskType.eggs && !PersistentDataManager.Instance.questData.isQuestComplete && PersistentDataManager.Instance.evoMaxLevel >= 2) {
                            PersistentDataManager.Instance.questData.eggsClicked++;
                            QuestManager.instance.RefreshValues();
                        }
                        PersistentDataManager.Instance.taskData.eggsAwakened++;
                        UITask.instance.RefreshValues();
                    }
                }
            }
        }

        // Each successful merge changes the grids, so the scan restarts from the beginning until a
        // full pass finds nothing.
        bool isMergePossible = true;
        while (isMergePossible) {
            isMergePossible = TryMergeCreatures();
        }

        isGui--;
    }

    /// <summary>
    /// Looks through worlds 0 up to the merger upgrade level, inclusive, for any creature of level
    /// 1 or more that has an equal partner. Returns true after the first merge so the caller
    /// restarts its scan.
    /// </summary>
    bool TryMergeCreatures() {
        for (int world = 0; world < PersistentDataManager.Instance.upgradesData.merger+1; world++) {
            for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
                GameObject creatureObject = creaturesArray[world, creaturePos];
                if (creatureObject != null) {
                    CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                    if (cMover != null) {
                        if (cMover.creatureLevel >= 0) {
                            if (cMover.creatureLevel >= 1) {
                                if (CheckFuseNoDistance(cMover)) {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Distance-free merge used by the merger. Looks in the creature's own world for another
    /// creature of the same level; merges the pair into one of the next level at the first
    /// creature's position and returns true, or returns false when no partner is found or the next
    /// world is full. Only the science grid is touched.
    /// </summary>
    bool CheckFuseNoDistance(CreatureMover cMover) {
        int creatureLevel = cMover.creatureLevel;

        // Levels 1 to 6 give world 0, 7 to 12 give world 1, and so on; level 13 gives 12 / 6 = 2.
        int worldLocation = Mathf.FloorToInt((creatureLevel - 1) / 6);

        Vector2 fuseCoords = cMover.gameObject.transform.position;

        for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
            GameObject creatureObject = creaturesArray[worldLocation, creaturePos];
            if (creatureObject != null) {
                CreatureMover foundCreature = creatureObject.GetComponent<CreatureMover>();
                if (foundCreature.creatureId != cMover.creatureId) {
                    if (foundCreature.creatureLevel == cMover.creatureLevel) {
                        // A merge out of a world's last level spawns into the next world.
                        if (Utils.IsCreatureLastInWorld(cMover.creatureLevel)) {
                            if (PersistentDataManager.Instance.worldData[worldLocation + 1].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
                                return false;
                            }
                        }

                        // Both incomes are removed before the pair is destroyed; the new creature
                        // adds its own income in SpawnCreature.
                        PersistentDataManager.Instance.coinsPS -= cMover.coinsPS;
                        PersistentDataManager.Instance.coinsPS -= foundCreature.coinsPS;

                        // Grid slots, saved records and the count are cleared before the spawn so
                        // the new creature can take one of the freed slots.
                        creaturesArray[worldLocation, cMover.creatureId] = null;
                        PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[cMover.creatureId].level = -1;
                        creaturesArray[worldLocation, foundCreature.creatureId] = null;
                        PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[foundCreature.creatureId].level = -1;

                        PersistentDataManager.Instance.worldData[worldLocation].creaturesNum -= 2;

                        Destroy(cMover.gameObject);
                        Destroy(foundCreature.gameObject);
                        PersistentDataManager.Instance.questData.evosMerged++;
                        QuestManager.instance.RefreshValues();
                        SpawnCreature(creatureLevel + 1, fuseCoords, -1, BranchType.science);
                        CountMergeTask(creatureLevel);
                        AddToGemVault(fuseCoords);

                        // A merge in world 0 frees slots there, so the world-0 new-world icon is
                        // cleared once it is below capacity.
                        if (PersistentDataManager.Instance.worldData[0].creaturesNum < PersistentDataManager.Instance.maxCreaturesNum) {
                            _uiIngame.uiWorldSelector.icoNewWorld[0].SetActive(false);
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Called with a creature the player dropped: finds another creature of the same level in the
    /// same world and branch within 2 units, merges the pair into the next level at the dropped
    /// creature's position, and stops after the first merge. Refuses with a message when the result
    /// would go into a full next world.
    /// </summary>
    public void CheckFuse(GameObject creature) {
        CreatureMover cMover = creature.GetComponent<CreatureMover>();
        int creatureId = cMover.creatureId;
        int creatureLevel = cMover.creatureLevel;

        int worldLocation = Mathf.FloorToInt((creatureLevel - 1) / 6);

        // The last level has no next prefab, so it never merges.
        if (creatureLevel >= creaturesPrefab.Length - 1) {
            return;
        }

        Vector2 fuseCoords = creature.transform.position;

        //find current creature
        GameObject currentObject = creaturesArray[worldLocation, creatureId];
        // Worlds 5 and above hold separate creatures per branch, so the grid of the branch on
        // screen is used; lower worlds always use the science grid.
        if(worldLocation >= 5) {
            if(PersistentDataManager.Instance.currentBranch == BranchType.culture) {
                currentObject = creaturesArrayCulture[worldLocation, creatureId];
            }
            if (PersistentDataManager.Instance.currentBranch == BranchType.war) {
                currentObject = creaturesArrayWar[worldLocation, creatureId];
            }
        }

        for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
            GameObject creatureObject = creaturesArray[worldLocation, creaturePos];
            if (worldLocation >= 5) {
                if (PersistentDataManager.Instance.currentBranch == BranchType.culture) {
                    creatureObject = creaturesArrayCulture[worldLocation, creaturePos];
                }
                if (PersistentDataManager.Instance.currentBranch == BranchType.war) {
                    creatureObject = creaturesArrayWar[worldLocation, creaturePos];
                }
            }
            if (creatureObject != null) {
                CreatureMover foundCreature = creatureObject.GetComponent<CreatureMover>();
                if (foundCreature.creatureId != creatureId) {
                    if (foundCreature.creatureLevel == creatureLevel) {
                        // Distance is measured from the dropped creature's own grid entry; within
                        // 2 world units the pair merges.
                        float dist = Vector2.Distance(creatureObject.transform.position, currentObject.transform.position);
                        if (dist <= 2f) {
                            // Only a last-level creature spawns into the next world, so only then
                            // is that world's capacity checked; the bounds check keeps
                            // worldLocation + 1 inside worldData.
                            if (worldLocation < PersistentDataManager.Instance.worldData.Length - 1 && Utils.IsCreatureLastInWorld(creatureLevel)) {
                                //player has a limit and can't spawn new creauture -> don't allow merge
                                bool worldFull = false;
                                // From world 4 the next world is branched, so the capacity of the
                                // branch on screen is checked; below that the science world is.
                                if(worldLocation >= 4) {
                                    switch (PersistentDataManager.Instance.currentBranch) {
                                        case BranchType.science:
                                            if(PersistentDataManager.Instance.worldData[worldLocation + 1].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
                                                worldFull = true;
                                            }
                                            break;
                                        case BranchType.culture:
                                            if (PersistentDataManager.Instance.worldDataCulture[worldLocation + 1].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
                                                worldFull = true;
                                            }
                                            break;
                                        case BranchType.war:
                                            if (PersistentDataManager.Instance.worldDataWar[worldLocation + 1].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
                                                worldFull = true;
                                            }
                                            break;
                                    }
                                }
                                else {
                                    if (PersistentDataManager.Instance.worldData[worldLocation + 1].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
                                        worldFull = true;
                                    }
                                }

                                if (worldFull == true) {
                                    _uiIngame.uiMessageNoRoom.Show();
                                    return;
                                }
                            }

                            // Both incomes are subtracted before the objects go; the spawned
                            // creature adds its own back.
                            PersistentDataManager.Instance.coinsPS -= currentObject.GetComponent<CreatureMover>().coinsPS;
                            PersistentDataManager.Instance.coinsPS -= foundCreature.coinsPS;

                            // The freed slots, records and count belong to the grid the pair came
                            // from, chosen by the current branch for worlds 5 and above.
                            if (worldLocation >= 5) {
                                switch (PersistentDataManager.Instance.currentBranch) {
                                    case BranchType.science:
                                        creaturesArray[worldLocation, creatureId] = null;
                                        PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[creatureId].level = -1;
                                        creaturesArray[worldLocation, foundCreature.creatureId] = null;
                                        PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[foundCreature.creatureId].level = -1;
                                        PersistentDataManager.Instance.worldData[worldLocation].creaturesNum -= 2;
                                        break;
                                    case BranchType.culture:
                                        creaturesArrayCulture[worldLocation, creatureId] = null;
                                        PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesArray[creatureId].level = -1;
                                        creaturesArrayCulture[worldLocation, foundCreature.creatureId] = null;
                                        PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesArray[foundCreature.creatureId].level = -1;
                                        PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesNum -= 2;
                                        break;
                                    case BranchType.war:
                                        creaturesArrayWar[worldLocation, creatureId] = null;
                                        PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesArray[creatureId].level = -1;
                                        creaturesArrayWar[worldLocation, foundCreature.creatureId] = null;
                                        PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesArray[foundCreature.creatureId].level = -1;
                                        PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesNum -= 2;
                                        break;
                                }
                            } else {
                                creaturesArray[worldLocation, creatureId] = null;
                                PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[creatureId].level = -1;
                                creaturesArray[worldLocation, foundCreature.creatureId] = null;
                                PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[foundCreature.creatureId].level = -1;
                                PersistentDataManager.Instance.worldData[worldLocation].creaturesNum -= 2;
                            }

                            Destroy(creature);
                            Destroy(creatureObject);
                            SoundManager.Instance.Play("creature_click");
                            PersistentDataManager.Instance.questData.evosMerged++;
                            QuestManager.instance.RefreshValues();
                            // The spawn goes to the branch on screen; SpawnCreature forces the
                            // science branch when the new level belongs below world 5.
                            SpawnCreature(creatureLevel + 1, fuseCoords, -1, PersistentDataManager.Instance.currentBranch);
                            CountMergeTask(creatureLevel);
                            AddToGemVault(fuseCoords);

                            if (PersistentDataManager.Instance.worldData[0].creaturesNum < PersistentDataManager.Instance.maxCreaturesNum) {
                                _uiIngame.uiWorldSelector.icoNewWorld[0].SetActive(false);
                            }
                            return;
                        }
                    }
                }
            }
        }
    }

    // The merge and fuse tasks count a merge; called after the spawn, so the income task sees the new income.
    void CountMergeTask(int creatureLevel) {
        PersistentDataManager.Instance.taskData.evosMerged++;
        if (creatureLevel == PersistentDataManager.Instance.taskData.evosToFuseLevel) {
            PersistentDataManager.Instance.taskData.evosFused++;
        }
        UITask.instance.RefreshValues();
    }

    /// <summary>
    /// From level 6 on, each merge adds one to the DNA bank and flies a gem from the merge point to
    /// the bank panel. During loading no gems are added.
    /// </summary>
    void AddToGemVault(Vector2 creaturePos) {
        if(PersistentDataManager.Instance.evoMaxLevel >= 6 && isDataInitialized == true) {
            PersistentDataManager.Instance.dnaBankValue += 1;

            _uiIngame.dnaBankPanel.RefreshGems(PersistentDataManager.Instance.dnaBankValue);

            //gems animation
            GameObject gemInstance = Instantiate(instance._uiIngame.fx_GetGem, instance._uiIngame.fxContainer.transform, true);
            // The gem starts hidden and is shown by OnStart when the tween begins; OnComplete
            // destroys it after its 0.9-second flight.
            gemInstance.SetActive(false);
            gemInstance.transform.position = creaturePos;

            gemInstance.transform.DOMove(_uiIngame.dnaBankGemTarget.transform.position, 0.9f).SetEase(Ease.OutQuad).OnComplete(()=> {
                Destroy(gemInstance);
            }).OnStart(()=> {
                gemInstance.SetActive(true);
            });

            // Each threshold shows the vault reminder once, recorded in vaultReminder; one call
            // passing several thresholds shows it once per threshold crossed.
            if(PersistentDataManager.Instance.dnaBankValue >= 500 && PersistentDataManager.Instance.vaultReminder._500 == false) {
                PersistentDataManager.Instance.vaultReminder._500 = true;
                _uiIngame.ShowVaultReminder();
            }
            if (PersistentDataManager.Instance.dnaBankValue >= 1000 && PersistentDataManager.Instance.vaultReminder._1000 == false) {
                PersistentDataManager.Instance.vaultReminder._1000 = true;
                _uiIngame.ShowVaultReminder();
            }
            if (PersistentDataManager.Instance.dnaBankValue >= 1500 && PersistentDataManager.Instance.vaultReminder._1500 == false) {
                PersistentDataManager.Instance.vaultReminder._1500 = true;
                _uiIngame.ShowVaultReminder();
            }
            if (PersistentDataManager.Instance.dnaBankValue >= 2000 && PersistentDataManager.Instance.vaultReminder._2000 == false) {
                PersistentDataManager.Instance.vaultReminder._2000 = true;
                _uiIngame.ShowVaultReminder();
            }
            if (PersistentDataManager.Instance.dnaBankValue >= 2500 && PersistentDataManager.Instance.vaultReminder._2500 == false) {
                PersistentDataManager.Instance.vaultReminder._2500 = true;
                _uiIngame.ShowVaultReminder();
            }
            if (PersistentDataManager.Instance.dnaBankValue >= 5000 && PersistentDataManager.Instance.vaultReminder._5000 == false) {
                PersistentDataManager.Instance.vaultReminder._5000 = true;
                _uiIngame.ShowVaultReminder();
            }
            if (PersistentDataManager.Instance.dnaBankValue >= 10000 && PersistentDataManager.Instance.vaultReminder._10000 == false) {
                PersistentDataManager.Instance.vaultReminder._10000 = true;
                _uiIngame.ShowVaultReminder();
            }
        }
    }

    public void DebugSpawn(int creatureLevel) {
        SpawnCreatureAtRandomPos(creatureLevel);
    }

    /// <summary>
    /// Picks a random point in the bounds of the world the level belongs to and the given branch,
    /// then spawns there. Below world 5 the branch is forced to science.
    /// </summary>
    public void SpawnCreatureAtRandomPos(int creatureLevel, int id = -1, BranchType branch = BranchType.science) {
        // Integer division truncates toward zero, so an egg at level 0 gives (-1) / 6 = 0 and
        // lands in world 0.
        int worldLocation = Mathf.FloorToInt((creatureLevel - 1) / 6);
        if (worldLocation < 5) {
            branch = BranchType.science;
        }

        Vector2 spawnPos = Vector2.zero;
        switch (branch) {
            case BranchType.science:
                spawnPos = Utils.RandomPointInBox(worldBounds[worldLocation].bounds.center, worldBounds[worldLocation].bounds.size);
                break;
            case BranchType.culture:
                spawnPos = Utils.RandomPointInBox(worldBoundsCulture[worldLocation].bounds.center, worldBoundsCulture[worldLocation].bounds.size);
                break;
            case BranchType.war:
                spawnPos = Utils.RandomPointInBox(worldBoundsWar[worldLocation].bounds.center, worldBoundsWar[worldLocation].bounds.size);
                break;
            default:
                break;
        }

        SpawnCreature(creatureLevel, spawnPos, id, branch);
    }

    /// <summary>
    /// Instantiates a creature of the given level at a position, registers it in its world's grid,
    /// saved record and count, and adds its income. Once data is loaded, a level not yet seen in
    /// the current branch also grants milestones, world unlocks and inventory. Returns without
    /// spawning when the target world and branch is already full.
    /// </summary>
    public void SpawnCreature(int creatureLevel, Vector2 pos, int id = -1, BranchType branch = BranchType.science) {
        int worldLocation = Mathf.FloorToInt((creatureLevel - 1) / 6);
        if(worldLocation < 5) {
            branch = BranchType.science;
        }

        // Only the capacity check of the given branch can stop the spawn; the other two branches'
        // counts are ignored.
        if (PersistentDataManager.Instance.worldData[worldLocation].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum && branch == BranchType.science) {
            return;
        }
        if (PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum && branch == BranchType.culture)  {
            return;
        }
        if (PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum && branch == BranchType.war) {
            return;
        }
        if(branch != BranchType.science && worldLocation < 5) {
            return;
        }

        //find spawn position
        int spawnIndexPos = PersistentDataManager.Instance.maxCreaturesNum - 1;
        // First free slot in the branch's grid, searching up to maxCreaturesNum - 2; if none is
        // free, the last slot within capacity is used.
        for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum - 1; creaturePos++) {
            if (creaturesArray[worldLocation, creaturePos] == null && branch == BranchType.science) {
                spawnIndexPos = creaturePos;
                break;
            }
            if (creaturesArrayCulture[worldLocation, creaturePos] == null && branch == BranchType.culture) {
                spawnIndexPos = creaturePos;
                break;
            }
            if (creaturesArrayWar[worldLocation, creaturePos] == null && branch == BranchType.war) {
                spawnIndexPos = creaturePos;
                break;
            }
        }

        spawnPosition = pos;
        GameObject gameObjInstance;

        if (branch == BranchType.culture) {
            gameObjInstance = Instantiate(creaturesPrefabCulture[creatureLevel], spawnPosition, Quaternion.identity, worldBoundsCulture[worldLocation].transform.parent);
        }
        else if (branch == BranchType.war) {
            gameObjInstance = Instantiate(creaturesPrefabWar[creatureLevel], spawnPosition, Quaternion.identity, worldBoundsWar[worldLocation].transform.parent);
        }else {
            gameObjInstance = Instantiate(creaturesPrefab[creatureLevel], spawnPosition, Quaternion.identity, worldBounds[worldLocation].transform.parent);
        }
        CreatureMover cMover = gameObjInstance.GetComponent<CreatureMover>();

        //bounds
        if (PersistentDataManager.Instance.firstEggClicked == false || PersistentDataManager.Instance.secondEggClicked == false) {
            // Until both opening eggs are clicked, every creature stays inside the first-egg area
            // whatever its world.
            cMover.worldBounds = firstEggBounds;
        }
        else if(branch == BranchType.culture) {
            cMover.worldBounds = worldBoundsCulture[worldLocation];
        }
        else if (branch == BranchType.war) {
            cMover.worldBounds = worldBoundsWar[worldLocation];
        } else {
            cMover.worldBounds = worldBounds[worldLocation];
        }
        //tilemap
        foreach (Renderer r in gameObjInstance.GetComponentsInChildren<Renderer>(true)) {
            // Same layering as SpawnEgg: renderers in later slots drop further behind, by slot
            // times capacity.
            r.sortingOrder -= spawnIndexPos * PersistentDataManager.Instance.maxCreaturesNum;
        }

        cMover.creatureId = spawnIndexPos;

        // The grid entry, count and saved record of the chosen branch are written together, so
        // reloading respawns the same level in that branch.
        if(branch == BranchType.culture) {
            creaturesArrayCulture[worldLocation, spawnIndexPos] = gameObjInstance;
            PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesNum++;
            PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesArray[spawnIndexPos].level = creatureLevel;
            PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesArray[spawnIndexPos].id = spawnIndexPos;
        }
        else if (branch == BranchType.war) {
            creaturesArrayWar[worldLocation, spawnIndexPos] = gameObjInstance;
            PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesNum++;
            PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesArray[spawnIndexPos].level = creatureLevel;
            PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesArray[spawnIndexPos].id = spawnIndexPos;
        } else {
            creaturesArray[worldLocation, spawnIndexPos] = gameObjInstance;
            PersistentDataManager.Instance.worldData[worldLocation].creaturesNum++;
            PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[spawnIndexPos].level = creatureLevel;
            PersistentDataManager.Instance.worldData[worldLocation].creaturesArray[spawnIndexPos].id = spawnIndexPos;
        }
        
        // Every spawn adds its creature's income to the shared total; merges and resets subtract
        // or zero it.
        PersistentDataManager.Instance.coinsPS += cMover.coinsPS;

        // The icon of this world turns on when any of its branches is full.
        if (PersistentDataManager.Instance.worldData[worldLocation].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum || PersistentDataManager.Instance.worldDataCulture[worldLocation].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum || PersistentDataManager.Instance.worldDataWar[worldLocation].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
            _uiIngame.uiWorldSelector.icoNewWorld[worldLocation].SetActive(true);
        }
        _uiIngame.fullText.SetActive(false);
        // The full label follows world 0 only, whichever world this spawn was in.
        if (PersistentDataManager.Instance.worldData[0].creaturesNum >= PersistentDataManager.Instance.maxCreaturesNum) {
            _uiIngame.fullText.SetActive(true);
        }

        // Eggs get no highlight; the effect is parented to the creature and destroyed after 5
        // seconds.
        if(creatureLevel > 0) {
            GameObject tempFX = Instantiate(highlightFX, pos, Quaternion.identity, gameObjInstance.transform);
            Destroy(tempFX, 5f);
        }

        // Each level-30 creature spawned after loading counts, up to two; the second reveals the
        // branch switcher and shows the branch tutorial once.
        if (isDataInitialized == true && creatureLevel == 30 && PersistentDataManager.Instance.level30mergedTimes < 2) {
            PersistentDataManager.Instance.level30mergedTimes++;
            if (PersistentDataManager.Instance.level30mergedTimes >= 2) {
                if(PersistentDataManager.Instance.branchTutorialShowed == false) {
                    _uiIngame.uiMessageTutorialBranch.Show();
                    PersistentDataManager.Instance.branchTutorialShowed = true;
                }
                _uiIngame.SwitcherContainer.gameObject.SetActive(true);
            }
        }

        // A level counts as new if the current branch's inventory lacks it. For culture and war
        // only levels above 30 count, since 30 and below are shared and marked in all three
        // inventories below.
        if (creatureLevel > 0 && isDataInitialized == true) {
            bool canMakeTransition = false;
            switch (PersistentDataManager.Instance.currentBranch) {
                case BranchType.science:
                    if(PersistentDataManager.Instance.creaturesInvent[creatureLevel] == false) {
                        canMakeTransition = true;
                    }
                    break;
                case BranchType.culture:
                    if (PersistentDataManager.Instance.creaturesInventCulture[creatureLevel] == false && creatureLevel > 30) {
                        canMakeTransition = true;
                    }
                    break;
                case BranchType.war:
                    if (PersistentDataManager.Instance.creaturesInventWar[creatureLevel] == false && creatureLevel > 30) {
                        canMakeTransition = true;
                    }
                    break;
            }

            if(canMakeTransition == true) {
                // evoMaxLevel only rises, and the level event is logged only before any world
                // reset.
                if (PersistentDataManager.Instance.evoMaxLevel < creatureLevel) {
                    PersistentDataManager.Instance.evoMaxLevel = creatureLevel;
                    if (PersistentDataManager.Instance.worldResets == 0) {
                        AnalyticsManager.Log.LevelReached(creatureLevel, PersistentDataManager.Instance.timePlayed);
                    }
                }
                // Milestone methods run before the inventory is marked, since each returns at once
                // when its level is already in the inventory; reversing the order would skip every
                // reward.
                if (creatureLevel >= 1) {
                    SpawnedFirstEvo();
                }
                if (creatureLevel >= 2) {
                    SpawnedSecondEvo();
                }
                if (creatureLevel >= 3) {
                    SpawnedThirdEvo();
                }
                if (creatureLevel >= 4) {
                    SpawnedFourthEvo();
                }
                if (creatureLevel >= 5) {
                    SpawnedFifthEvo();
                }
                if (creatureLevel >= 6) {
                    SpawnedSixthEvo();
                }

                // World unlocks follow in rising order, so a first-ever level 19 calls
                // UnlockedWorld1, then UnlockedWorld2, then UnlockedWorld3, as each raises
                // worldUnlocked past the next check.
                if (creatureLevel >= 7) {
                    if (PersistentDataManager.Instance.worldUnlocked < 1) {
                        UnlockedWorld1();
                    }
                }

                if (creatureLevel >= 12) {
                    SpawnedTwelvthEvo();
                }
                if (creatureLevel >= 18) {
                    Spawned18Evo();
                }
                if (creatureLevel >= 24) {
                    Spawned24Evo();
                }

                if (creatureLevel >= 13) {
                    if (PersistentDataManager.Instance.worldUnlocked < 2) {

                        UnlockedWorld2();
                    }
                }
                if (creatureLevel >= 19) {
                    if (PersistentDataManager.Instance.worldUnlocked < 3) {
                        UnlockedWorld3();
                    }
                }
                if (creatureLevel >= 25) {
                    if (PersistentDataManager.Instance.worldUnlocked < 4) {
                        UnlockedWorld4();
                    }
                }
                if (creatureLevel >= 31) {
                    if (PersistentDataManager.Instance.worldUnlocked < 5) {
                        UnlockedWorld5();
                    }
                }
                if (creatureLevel >= 37) {
                    if (PersistentDataManager.Instance.worldUnlocked < 6) {
                        UnlockedWorld6();
                    }
                }
                if (creatureLevel >= 43) {
                    if (PersistentDataManager.Instance.worldUnlocked < 7) {
                        UnlockedWorld7();
                    }
                }

                // Levels up to 30 are common to all branches and marked in all three inventories;
                // higher levels only in the current branch's.
                if (creatureLevel <= 30) {
                    PersistentDataManager.Instance.creaturesInvent[creatureLevel] = true;
                    PersistentDataManager.Instance.creaturesInventCulture[creatureLevel] = true;
                    PersistentDataManager.Instance.creaturesInventWar[creatureLevel] = true;
                } else {
                    switch (PersistentDataManager.Instance.currentBranch) {
                        case BranchType.science: {
                            PersistentDataManager.Instance.creaturesInvent[creatureLevel] = true;
                            break;
                        }
                        case BranchType.culture: {
                            PersistentDataManager.Instance.creaturesInventCulture[creatureLevel] = true;
                            break;
                        }
                        case BranchType.war: {
                            PersistentDataManager.Instance.creaturesInventWar[creatureLevel] = true;
                            break;
                        }
                    }
                }

                for (int i = 0; i < creatureLevel + 1; i++) {
                    // Reaching a level makes the level two below buyable: level 9 marks
                    // creaturesUnlocked[7] and sets creaturesUnlockedAdBuy to 6. The badge shows
                    // only when that entry was still false; levels below 2 unlock nothing.
                    if (creatureLevel - 2 >= 0) {
                        if (PersistentDataManager.Instance.creaturesUnlocked[creatureLevel - 2] == false) {
                            PersistentDataManager.Instance.newCreatureUnlocked = true;
                            _uiIngame.icoNewBuyEvo.SetActive(true);
                        }
                        PersistentDataManager.Instance.creaturesUnlocked[creatureLevel - 2] = true;
                        PersistentDataManager.Instance.creaturesUnlockedAdBuy = creatureLevel - 2 - 1;
                    }
                }
                _uiIngame.uiNewEvo.SetImage(creatureLevel);
            }
        }

        // Chance grows by 0.01 per upgradeDNADrop level; with base 0.05 and three levels, a roll
        // below 0.08 succeeds.
        bool goldenDNA = Random.value < GOLD_DNA_SPAWN_CHANCE + PersistentDataManager.Instance.upgradesData.upgradeDNADrop * 0.01f;
        // The top level always yields gold DNA; others only above level 18 on a successful roll.
        // During loading the method returns here instead.
        if (creatureLevel == creaturesPrefab.Length - 1 || (goldenDNA == true && creatureLevel > 18)) {
            if(isDataInitialized == false) {
                return;
            }

            instance._uiIngame.fx_GetGoldDNA.SetActive(true);
            instance._uiIngame.fx_GetGoldDNA.transform.position = cMover.transform.position;
            // The gold DNA is credited in OnComplete, after a 0.75-second delay and a 0.9-second
            // flight to the settings button.
            instance._uiIngame.fx_GetGoldDNA.transform.DOMove(instance._uiIngame.settingsButton.transform.GetChild(0).transform.position, 0.9f).SetEase(Ease.OutQuad).SetDelay(0.75f).OnComplete(()=> {
                instance._uiIngame.fx_GetGoldDNA.SetActive(false);
                PersistentDataManager.Instance.goldDNA += 1;

                _uiIngame.uiSettings.goldDNANewIco.SetActive(true);
                // The first gold DNA earned with none active is worth five in total.
                if(PersistentDataManager.Instance.goldDNA == 1) {
                    if(PersistentDataManager.Instance.goldDNAActive == 0) {
                        PersistentDataManager.Instance.goldDNA += 4;
                    }
                }
            });
        }

        // Quest values, the income label and world buttons refresh after every spawn, including
        // loading and early returns after the gold DNA check.
        QuestManager.instance.RefreshValues();
        _uiIngame.RefreshCoinsPSValue();
        _uiIngame.uiWorldSelector.RefreshButtons();
    }

    public void DespawnCreature() {

    }

    private void SpawnedFirstEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[1] == true) {
            return;
        }
    }

    /// <summary>
    /// Runs once, on the first level-2 creature: starts the egg timer through mergedFirstTime,
    /// advances the tutorial, spawns two eggs, starts quests and shows the panels Start hid.
    /// </summary>
    private void SpawnedSecondEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[2] == true) {
            return;
        }
        PersistentDataManager.Instance.mergedFirstTime = true;
        _tutorial.TutorialForward();
        for (int i = 0; i < 2; i++) {
            SpawnEgg();
        }

        QuestManager.instance.Init();

        if(PersistentDataManager.Instance.worldResets < 1) {
            _uiIngame.icoNewQuest.SetActive(true);
        }
        
        _uiIngame.spawnTimerImg.gameObject.transform.parent.gameObject.SetActive(true);
        _uiIngame.upperPanel.SetActive(true);
    }
    /// <summary>
    /// First level-3 creature: four eggs spawn, as many as fit in world 0.
    /// </summary>
    private void SpawnedThirdEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[3] == true) {
            return;
        }

        for (int i = 0; i < 4; i++) {
            SpawnEgg();
        }
    }

    /// <summary>
    /// Each of these reveals UI that Start hides until the matching inventory entry is set.
    /// </summary>
    private void SpawnedFourthEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[4] == true) {
            return;
        }
        _uiIngame.lowerPanel.SetActive(true);
    }
    private void SpawnedFifthEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[5] == true) {
            return;
        }

        _uiIngame.upgradeButton.SetActive(true);
        _uiIngame.icoNewUpgrades.SetActive(true);
    }

    private void SpawnedSixthEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[6] == true) {
            return;
        }
        _uiIngame.boostsButton.SetActive(true);
        _uiIngame.dnaBankPanel.gameObject.SetActive(true);
        _uiIngame.icoNewBoost.SetActive(true);
        // The share reward button appears only when the app was opened from an incoming link and
        // its reward is still unclaimed.
        if (AnalyticsManager.instance.firebaseAnalytics.isDynamicLinkReceived == true && PersistentDataManager.Instance.dynamicLinkRewardClaimed == false) {
            _uiIngame.uiRewardShareButton.SetActive(true);
        }
    }

    private void SpawnedTwelvthEvo() {
        if (PersistentDataManager.Instance.creaturesInvent[12] == true) {
            return;
        }
        _uiIngame.icoNewUpgrades.SetActive(true);
    }

    private void Spawned18Evo() {
        if (PersistentDataManager.Instance.creaturesInvent[18] == true) {
            return;
        }
    }

    private void Spawned24Evo() {
        if (PersistentDataManager.Instance.creaturesInvent[24] == true) {
            return;
        }
    }

    /// <summary>
    /// Each unlock records the world number, logs it with play time, refreshes the world buttons,
    /// flags new upgrades and saves at once. This first one also unlocks the first incubator tank
    /// and checks daily rewards.
    /// </summary>
    public void UnlockedWorld1() {
        PersistentDataManager.Instance.worldUnlocked = 1;
        AnalyticsManager.Log.WorldReached(1, PersistentDataManager.Instance.timePlayed);

        PersistentDataManager.Instance.incubator.tanks[0].unlocked = true;

        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        PersistentDataManager.Instance.Save();

        //check new daily rewards
        DailyRewardController.instance.CheckRewards();
    }

    public void UnlockedWorld2() {
        AnalyticsManager.Log.WorldReached(2, PersistentDataManager.Instance.timePlayed);
        PersistentDataManager.Instance.worldUnlocked = 2;

        PersistentDataManager.Instance.incubator.tanks[1].unlocked = true;

        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        PersistentDataManager.Instance.Save();
    }

    public void UnlockedWorld3() {
        AnalyticsManager.Log.WorldReached(3, PersistentDataManager.Instance.timePlayed);

        PersistentDataManager.Instance.worldUnlocked = 3;

        PersistentDataManager.Instance.incubator.tanks[2].unlocked = true;

        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        // The merger icon shows from the third world on, whatever its cooldown.
        _uiIngame.icoMerger.SetActive(true);

        PersistentDataManager.Instance.Save();
    }

    public void UnlockedWorld4() {
        AnalyticsManager.Log.WorldReached(4, PersistentDataManager.Instance.timePlayed);

        PersistentDataManager.Instance.worldUnlocked = 4;
        
        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        PersistentDataManager.Instance.Save();
    }

    public void UnlockedWorld5() {
        AnalyticsManager.Log.WorldReached(5, PersistentDataManager.Instance.timePlayed);

        PersistentDataManager.Instance.worldUnlocked = 5;
        
        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        PersistentDataManager.Instance.Save();
    }

    public void UnlockedWorld6() {
        AnalyticsManager.Log.WorldReached(6, PersistentDataManager.Instance.timePlayed);

        PersistentDataManager.Instance.worldUnlocked = 6;
        
        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        PersistentDataManager.Instance.Save();
    }

    public void UnlockedWorld7() {
        AnalyticsManager.Log.WorldReached(7, PersistentDataManager.Instance.timePlayed);

        PersistentDataManager.Instance.worldUnlocked = 7;
        
        _uiIngame.uiWorldSelector.RefreshButtons();
        _uiIngame.icoNewUpgrades.SetActive(true);

        PersistentDataManager.Instance.Save();
    }

    /// <summary>
    /// Positive amounts get the gold DNA bonus, then double during the x2 boost. 100 coins with 3
    /// active gold DNA, multiplier 10 and no DNA bonus: 100 + 100 * 3 * 10 / 100 = 130, or 260 with
    /// the boost. Negative amounts are spends and bypass both.
    /// </summary>
    public void AddCoins(float cAdd) {
        if (cAdd >= 0) {
            PersistentDataManager.Instance.coins += (cAdd + (cAdd * PersistentDataManager.Instance.goldDNAActive * (GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus)) / 100) * (PersistentDataManager.Instance.boostX2Cooldown > 0f ? 2 : 1);
        } else {
            PersistentDataManager.Instance.coins += cAdd;
        }
        _uiIngame.RefreshCoinsValue();
    }

    /// <summary>
    /// Adds coins without the gold DNA bonus or the boost.
    /// </summary>
    public void AddCoinsNoMults(float cAdd) {
        PersistentDataManager.Instance.coins += cAdd;
        _uiIngame.RefreshCoinsValue();
    }

    /// <summary>
    /// The cast truncates, so 2.9 gems add 2; the save follows at once.
    /// </summary>
    public void AddGems(float gAdd) {
        PersistentDataManager.Instance.gems += (int)gAdd;
        _uiIngame.RefreshGemsValue();

        PersistentDataManager.Instance.Save();
    }

    public void AddGemsPurchased(float gAdd) {
        PersistentDataManager.Instance.gemsPurchased += (int)gAdd;
        _uiIngame.RefreshGemsValue();

        PersistentDataManager.Instance.Save();
    }

    /// <summary>
    /// Moves the camera to a world index, 30 units per world, and updates the branch switcher,
    /// merger panel and combo limit for that world. Ignored when that world is already shown, a
    /// switch is running or a creature is being dragged.
    /// </summary>
    public void SwitchWorld(int worldID) {
        if(worldID < 0) {
            worldID = 0;
        }

        if(worldID == currentWorld - 1 || isSwitchingWorld == true || isDraggingCreature == true) {
            return;
        }

        // The switcher shows from world 4 on, once two level-30 creatures have spawned or world 5
        // is unlocked.
        if(worldID >= 4 && PersistentDataManager.Instance.level30mergedTimes >= 2 || worldID >= 4 && PersistentDataManager.Instance.worldUnlocked >= 5) {
            if (PersistentDataManager.Instance.branchTutorialShowed == false) {
                _uiIngame.uiMessageTutorialBranch.Show();
                PersistentDataManager.Instance.branchTutorialShowed = true;
            }
            _uiIngame.SwitcherContainer.gameObject.SetActive(true);
        } else {
            _uiIngame.SwitcherContainer.gameObject.SetActive(false);
        }
        
        // The merger panel only shows in worlds the merger upgrade covers: with merger level 1,
        // worlds 0 and 1.
        if(PersistentDataManager.Instance.worldUnlocked >= 2) {
            _uiIngame.uiMerger.SetActive(worldID <= PersistentDataManager.Instance.upgradesData.merger);
        }

        isSwitchingWorld = true;
        // Combo limit grows with depth: world 3 allows 10 + 5 * 3 = 25 taps.
        _uiIngame.uiCombo.comboMaxTaps = 10 + 5 * worldID;
        // isSwitchingWorld clears only in the tween's OnComplete, so swipes during the 0.5-second
        // move are ignored.
        Camera.main.transform.DOMoveY(worldID * 30, 0.5f).OnComplete(()=> {
            isSwitchingWorld = false;
        });
        _uiIngame.uiWorldSelector.SetCurrentWorld(worldID);
    }

    /// <summary>
    /// Slides the branched worlds' container sideways to show one branch (0 science at x 0, 1
    /// culture at -15, 2 war at 15; any other value science) and stores the choice. Creatures in
    /// worlds 5 and above are stopped during the 0.35-second slide and resumed when it ends.
    /// </summary>
    public void SwitchBranch(int branch) {
        int xPos = 0;
        switch (branch) {
            case 0:
                xPos = 0;
                PersistentDataManager.Instance.currentBranch = BranchType.science;
                break;
            case 1:
                xPos = -15;
                PersistentDataManager.Instance.currentBranch = BranchType.culture;
                break;
            case 2:
                xPos = 15;
                PersistentDataManager.Instance.currentBranch = BranchType.war;
                break;
            default:
                xPos = 0;
                PersistentDataManager.Instance.currentBranch = BranchType.science;
                break;
        }

        //stop
        for (int world = 5; world < worldBounds.Length; world++) {
            // All three branches are stopped, not only the one leaving view, since the whole
            // container moves.
            for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
                GameObject creatureObject = creaturesArray[world, creaturePos];
                if (creatureObject != null) {
                    CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                    if (cMover != null) {
                        cMover.StopMovement();
                    }
                }
                creatureObject = creaturesArrayCulture[world, creaturePos];
                if (creatureObject != null) {
                    CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                    if (cMover != null) {
                        cMover.StopMovement();
                    }
                }
                creatureObject = creaturesArrayWar[world, creaturePos];
                if (creatureObject != null) {
                    CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                    if (cMover != null) {
                        cMover.StopMovement();
                    }
                }
            }
        }
        //move creatures
        branchedWorldsContainer.transform.DOMoveX(xPos, 0.35f).OnComplete(() => {
            // Resumes every branch in OnComplete, once the container has reached its new position.
            for (int world = 5; world < worldBounds.Length; world++) {
                for (int creaturePos = 0; creaturePos < PersistentDataManager.Instance.maxCreaturesNum; creaturePos++) {
                    GameObject creatureObject = creaturesArray[world, creaturePos];
                    if (creatureObject != null) {
                        CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                        if (cMover != null) {
                            cMover.ResumeMovement();
                        }
                    }
                    creatureObject = creaturesArrayCulture[world, creaturePos];
                    if (creatureObject != null) {
                        CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                        if (cMover != null) {
                            cMover.ResumeMovement();
                        }
                    }
                    creatureObject = creaturesArrayWar[world, creaturePos];
                    if (creatureObject != null) {
                        CreatureMover cMover = creatureObject.GetComponent<CreatureMover>();
                        if (cMover != null) {
                            cMover.ResumeMovement();
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// Saves on pause; on resume after loading, applies the time spent away through
    /// RefreshAfterSleep.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            Debug.Log("Sleep... zZzZzZ");
            PersistentDataManager.Instance.Save();
        }
        // The unpause sent at launch, before Start, is left to FillInitialData's own pass.
        else if (isDataInitialized) {
            Debug.Log("Awakened!");
            RefreshAfterSleep();
        }
    }

    private void OnApplicationQuit() {
        PersistentDataManager.Instance.Save();
        Debug.Log("Application ending after " + Time.time + " seconds");
    }

    #region cheats
    //CHEATS

    public void CheatSomeMoney() {
        // AddCoins applies the gold DNA bonus and boost, so more than ten billion coins can be
        // credited, while cheatedCoins records the base amount.
        AddCoins(10000000000f);
        AddGems(500);

        //add to cheat report
        PersistentDataManager.Instance.cheatedCoins += 10000000000f;
        PersistentDataManager.Instance.cheatedGems += 500;

        AnalyticsManager.Log.CheatUsed();
    }

    public void CheatDaily() {
        //cheat daily -> decrease timer to just before claim
        string format = "O";
        // Round-trip "O" format in UTC; the last claim is set 24 hours minus 1.8 minutes ago, so
        // the reward is due in about 108 seconds.
        PersistentDataManager.Instance.dailyReward.lastRewardClaimedTime = System.DateTime.UtcNow.AddMinutes(-(24 * 60) + 1.8f).ToString(format);
        Debug.Log("Daily cheated to 30 seconds!!!!!");
    }

    public void CheatDisconnectFB() {
        PersistentDataManager.Instance.FBInfo.isLoggedIn = false;
    }

    public void CheatPanelActivate() {
        _uiIngame.cheatButtons.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Restarts progress: active gold DNA absorbs the collected gold DNA, saved data is reset,
    /// every creature object is destroyed, Start rebuilds the scene and a fixed set of values is
    /// restored. The view moves to world 0 and the science branch first, while the old data still
    /// exists.
    /// </summary>
    public void ResetWorld() {
        PersistentDataManager.Instance.worldResets += 1;
        SwitchWorld(0);
        SwitchBranch(0);
        _uiIngame.ResetWorldFXActivate();

        // Collected gold DNA becomes active before the reset, giving later AddCoins calls a bigger
        // bonus; the logged values include the amount just moved.
        PersistentDataManager.Instance.goldDNAActive += PersistentDataManager.Instance.goldDNA;
        AnalyticsManager.Log.WorldReset(PersistentDataManager.Instance.worldResets, PersistentDataManager.Instance.goldDNA, PersistentDataManager.Instance.goldDNAActive);
        PersistentDataManager.Instance.goldDNA = 0;

        //required vars
        int tempWorldResets = PersistentDataManager.Instance.worldResets;
        // Values carried across the reset, copied now because ResetSavedData comes next.
        int tempLaunchedTimes = PersistentDataManager.Instance.launchedTimes;
        int tempGems = PersistentDataManager.Instance.gems;
        int tempGemsPurchased = PersistentDataManager.Instance.gemsPurchased;
        float tempDnaBankValue = PersistentDataManager.Instance.dnaBankValue;
        int tempGoldDNAActive = PersistentDataManager.Instance.goldDNAActive;
        int tempPurchaseLevel = PersistentDataManager.Instance.purchaseLevel;
        float tempBoostX2Cooldown = PersistentDataManager.Instance.boostX2Cooldown;

        // Upgrades are copied field by field; only the fields listed survive, and every other
        // upgrade field takes its default in the new struct.
        UpgradesStruct tempUpgradesData = new UpgradesStruct {
            upgradeWorldCapacity = PersistentDataManager.Instance.upgradesData.upgradeWorldCapacity,
            eggQualityEpic = PersistentDataManager.Instance.upgradesData.eggQualityEpic,
            upgradex10chance = PersistentDataManager.Instance.upgradesData.upgradex10chance,
            upgradePigValue = PersistentDataManager.Instance.upgradesData.upgradePigValue,
            upgradeWorld1Step = PersistentDataManager.Instance.upgradesData.upgradeWorld1Step,
            upgradeWorld2Step = PersistentDataManager.Instance.upgradesData.upgradeWorld2Step,
            upgradeWorld3Step = PersistentDataManager.Instance.upgradesData.upgradeWorld3Step,
            upgradeWorld4Step = PersistentDataManager.Instance.upgradesData.upgradeWorld4Step,
            upgradeWorld5Step = PersistentDataManager.Instance.upgradesData.upgradeWorld5Step,
            upgradeWorld6Step = PersistentDataManager.Instance.upgradesData.upgradeWorld6Step,
            upgradeWorld7Step = PersistentDataManager.Instance.upgradesData.upgradeWorld7Step,
            upgradeComboLine = PersistentDataManager.Instance.upgradesData.upgradeComboLine,
            upgradeComboMult = PersistentDataManager.Instance.upgradesData.upgradeComboMult,
            upgradeCost = PersistentDataManager.Instance.upgradesData.upgradeCost,
            upgradeCostStep = PersistentDataManager.Instance.upgradesData.upgradeCostStep,
            upgradeDNABonus = PersistentDataManager.Instance.upgradesData.upgradeDNABonus,
            upgradeDNADrop = PersistentDataManager.Instance.upgradesData.upgradeDNADrop,
        };

        VaultReminderStruct tempVaultReminder = PersistentDataManager.Instance.vaultReminder;
        DailyRewardStruct tempDailyReward = PersistentDataManager.Instance.dailyReward;
        //reset
        PersistentDataManager.Instance.ResetSavedData();
        // The death flag is cleared after ResetSavedData so the reset save is not marked.
        PersistentDataManager.Instance.flaggedToDeath = false;

        //destroy update
        for (int world = 0; world < PersistentDataManager.Instance.worldUnlocked + 1; world++) {
            // All 20 slots of each world up to worldUnlocked are destroyed and nulled in all three
            // grids, so the respawn in Start finds every slot free.
            for (int creaturePos = 0; creaturePos < 20; creaturePos++) {
                GameObject creatureObject = creaturesArray[world, creaturePos];
                if (creatureObject != null) {
                    Destroy(creatureObject);
                }
                creatureObject = creaturesArrayCulture[world, creaturePos];
                if (creatureObject != null) {
                    Destroy(creatureObject);
                }
                creatureObject = creaturesArrayWar[world, creaturePos];
                if (creatureObject != null) {
                    Destroy(creatureObject);
                }
                creaturesArray[world, creaturePos] = creaturesArrayCulture[world, creaturePos] = creaturesArrayWar[world, creaturePos] = null;
            }
        }

        // Cleared by hand so Start's respawn counts income from zero and milestones begin again
        // from level 0.
        PersistentDataManager.Instance.evoMaxLevel = 0;
        PersistentDataManager.Instance.coins = 0f;
        PersistentDataManager.Instance.coinsPS = 0f;
        PersistentDataManager.Instance.level30mergedTimes = 0;

        // Start runs the full launch setup again on this same object, including FillInitialData
        // and the first egg.
        Start();

        _uiIngame.uiWorldSelector.RefreshButtons();

        // Restored after Start so any value Start writes to these fields is replaced by the kept
        // one.
        PersistentDataManager.Instance.worldResets = tempWorldResets;
        PersistentDataManager.Instance.launchedTimes = tempLaunchedTimes;

        PersistentDataManager.Instance.gems = tempGems;
        PersistentDataManager.Instance.gemsPurchased = tempGemsPurchased;       
        PersistentDataManager.Instance.dnaBankValue = tempDnaBankValue;
        PersistentDataManager.Instance.goldDNAActive = tempGoldDNAActive;
        PersistentDataManager.Instance.purchaseLevel = tempPurchaseLevel;

        PersistentDataManager.Instance.boostX2Cooldown = tempBoostX2Cooldown;

        PersistentDataManager.Instance.upgradesData = tempUpgradesData;

        PersistentDataManager.Instance.vaultReminder = tempVaultReminder;

        PersistentDataManager.Instance.dailyReward = tempDailyReward;

        _uiIngame.RefreshCoinsValue();
        _uiIngame.RefreshCoinsPSValue();
        _uiIngame.RefreshGemsValue();
        _uiIngame.uiUpgrade.RefreshWidgets();
        
        //offers and windows
        _uiIngame.uiVideoOfferButton.SetActive(false);
        _uiIngame.uiDailyRewardButton.SetActive(false);

        // Quests restart for the new run, and offers are checked again before the weekly offer
        // flag is cleared.
        QuestManager.instance.Init();

        //refresh offers
        OffersManager.instance.CheckOffers();
        PersistentDataManager.Instance.offerData.weeklyOfferShowed = false;
        
        //SAVE
        PersistentDataManager.Instance.Save();
    }

    /// <summary>
    /// Resets saved data and saves it, leaving the scene's creatures and UI as they are.
    /// </summary>
    public void SoftReset() {
        PersistentDataManager.Instance.ResetSavedData();
        PersistentDataManager.Instance.flaggedToDeath = false;
        PersistentDataManager.Instance.Save();
    }

    public void TestAppsflyer() {
        AnalyticsManager.instance.appsflyerAnalytics.TestAppsflyer();
    }

    /// <summary>
    /// Opens the system share sheet with a link chosen by locale, then offers a reward of five
    /// minutes of income: 20 coins per second gives 20 * 60 * 5 = 6000.
    /// </summary>
    public void ShowShareWidget() {
        string tempLink = "https://share-links.example/app";
        switch (Localizator.locString) {
            case "RU":
                tempLink = "https://share-links.example/app_ru";
                break;
            case "EN":
                tempLink = "https://share-links.example/app_en";
                break;
            case "DE":
                tempLink = "https://share-links.example/app_de";
                break;
            default:
                tempLink = "https://share-links.example/app";
                break;
        }

        AnalyticsManager.instance.LogEvent("share_clicked");
        // Builds a plain text ACTION_SEND intent carrying the link, wraps it in a chooser and
        // starts it from the current activity; this needs the Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), tempLink);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Link");
        currentActivity.Call("startActivity", chooser);

        _uiIngame.uiMessageGetReward.Init(PersistentDataManager.Instance.coinsPS * 60f * 5f);
    }
}
