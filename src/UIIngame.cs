/*
 * Drives the main in-game HUD: the coin, coins-per-second and gem counters, the buttons that open
 * other windows, and short-lived effect objects. Start hides effects and optional panels, and
 * caches the game controller and the vault reminder's animator. Other code then calls the Refresh
 * methods when values change. RefreshCoinsPSValue totals income from every creature in all
 * unlocked worlds and writes it back to the data manager. Each Show method opens a window and
 * clears its "new" marker, and other windows reach their siblings through the public fields here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Evolution;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class UIIngame : MonoBehaviour
{
    #region Public Variables

    public Text coinsValueText;
    public Text coinsPSValueText;
    public Text gemsValueText;
    public GameObject upperPanel;
    public GameObject lowerPanel;
    public Image spawnTimerImg;
    public GameObject fullText;
    public GameObject settingsButton; 
    public GameObject buyEvoButton;
    public GameObject buyEvoTimer;
    public Image buyEvoTimerProgress;
    public GameObject icoNewBuyEvo;
    public GameObject upgradeButton; 
    public GameObject icoNewUpgrades;
    public GameObject boostsButton;
    public GameObject icoNewBoost;
    public UIDnaBankPanelWidget dnaBankPanel;
    public GameObject dnaBankGemTarget;
    public GameObject questButton;
    public Image questButtonProgress;
    public GameObject icoNewQuest;
    public GameObject uiVideoOfferButton;
    public GameObject uiDailyRewardButton;
    public GameObject uiRewardShareButton;
    public GameObject icoNewDaily;
    public GameObject uiMerger;
    public GameObject uiMergerTimer;
    public Text uiMergerTimerText;
    public GameObject uiMergerProgressImage;
    public GameObject icoMerger;
    public GameObject uiVaultReminder;
    /// <summary>
    /// Cached in Start so that ShowVaultReminder can restart the animation without a lookup.
    /// </summary>
    private Animator uiVaultReminderAnimator;
    


    public GameObject uiBoostX2;
    public GameObject boostX2Marker;
    public UIWorldSelector uiWorldSelector;
    public UIBranchSwitcher SwitcherContainer;
    public UINewEra uiNewEra;
    public UINewEvo uiNewEvo;
    public UIBuyEvo uiBuyEvo;
    public UIUpgrade uiUpgrade;
    public UIBoosts uiBoosts;
    public UIMessageQuest uiMessageQuest;
    public UIMessageSpeedUp uiMessageSpeedUp;
    public UIMessageSpeedUpVideo uiMessageSpeedUpVideo;
    public UIMessageNoVideo uiMessageNoVideo;
    public UIMessageNoVideoReward uiMessageNoVideoReward;
    public UIMessageNoRoom uiMessageNoRoom;
    public UIMessageNoCoins uiMessageNoCoins;
    public UIMessageNoGems uiMessageNoGems;
    public UIMessageUpgradeInfo uiMessageUpgradeInfo;
    public UIMessageRateUs uiMessageRateUs;
    public UIMessageNoInternet uiMessageNoInternet;
    public UIMessageTutorialBranch uiMessageTutorialBranch;
    public UIMergerSpeedup uiMergerSpeedup;
    public UIMessageGetReward uiMessageGetReward;
    public UIMessageGetRewardShareLink uiMessageGetRewardShareLink;
    public UIGemShop uiGemShop;
    public GameObject uiStarterOffer;
    public UIPig uiPig;
    public UISettings uiSettings;
    public UIResetWorld uiResetWorld;
    public UIEvoPedia uiEvoPedia;
    public UIIncubator uiIncubator;

    public ComboLine uiCombo;

    public GameObject tutorialTextObject;
    public Text tutorialText;

    public GameObject gemObject;
    public GameObject coinObject;
    public GameObject fx_GetGem;
    public GameObject fx_GetCoin;
    public GameObject fx_GetGoldDNA;
    public GameObject fx_timewarp;
    public GameObject fx_ResetWorld;
    
    public World3Elements world3Elements;
    public GameObject cheatButtons;
    public GameObject fxContainer;

    #endregion

    /// <summary>
    /// Running total built by RefreshCoinsPSValue; it is reset to zero at the start of every call.
    /// </summary>
    private float cpsCurrent;

    private GameController _gameController;

    #region Unity lifecycle

    // Use this for initialization
    void Start()
    {
        cheatButtons.SetActive(false);
        _gameController = GameController.instance;
        RefreshCoinsValue();
        RefreshGemsValue();
        fx_GetGem.SetActive(false);
        fx_GetGoldDNA.SetActive(false);
        fx_timewarp.SetActive(false);
        fx_ResetWorld.SetActive(false);
        tutorialTextObject.SetActive(false);
        uiVideoOfferButton.SetActive(false);
        uiStarterOffer.SetActive(false);
        SwitcherContainer.gameObject.SetActive(false);
        uiRewardShareButton.SetActive(false);
        uiVaultReminder.SetActive(false);
        uiVaultReminderAnimator = uiVaultReminder.GetComponent<Animator>();


        // Shows the saved vault value as soon as the HUD starts.
        dnaBankPanel.RefreshGems(_gameController._dataManager.dnaBankValue);
    }


    public void RefreshCoinsValue()
    {
        // Resolves the controller lazily because this method can be called before Start has cached
        // it.
        if (_gameController == null)
        {
            _gameController = GameController.instance;
        }

        coinsValueText.text = Utils.RoundNumber(_gameController._dataManager.coins);
        // Open purchase windows re-check their widgets against the new coin total; closed ones are
        // skipped.
        if (uiBuyEvo.IsActive())
        {
            uiBuyEvo.RefreshWidgets();
        }
        if (uiUpgrade.IsActive())
        {
            uiUpgrade.RefreshWidgets();
        }
    }

    public void RefreshCoinsPSValue()
    {
        cpsCurrent = 0;
        // Worlds run from 0 to worldUnlocked inclusive, so worldUnlocked 1 scans two worlds. Each
        // world has maxCreaturesNum slots in each of the three creature arrays.
        for (int j = 0; j < _gameController._dataManager.worldUnlocked + 1; j++)
        {
            for (int i = 0; i < _gameController._dataManager.maxCreaturesNum; i++)
            {
                var creature = _gameController.creaturesArray[j, i];
                if (creature != null)
                {
                    var mover = creature.GetComponent<CreatureMover>();
                    // Each creature adds its CPS plus a gold DNA percentage. With CPScurrent 10,
                    // goldDNAActive 1, and multiplier plus upgrade bonus of 50, it adds 10 + 5 =
                    // 15. When goldDNAActive is 0, only the base CPS counts.
                    cpsCurrent += mover.CPScurrent + ((mover.CPScurrent * _gameController._dataManager.goldDNAActive * (_gameController.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus)) / 100f);
                }
                creature = _gameController.creaturesArrayCulture[j, i];
                if (creature != null)
                {
                    var mover = creature.GetComponent<CreatureMover>();
                    cpsCurrent += mover.CPScurrent + ((mover.CPScurrent * _gameController._dataManager.goldDNAActive * (_gameController.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus)) / 100f);
                }
                creature = _gameController.creaturesArrayWar[j, i];
                if (creature != null)
                {
                    var mover = creature.GetComponent<CreatureMover>();
                    cpsCurrent += mover.CPScurrent + ((mover.CPScurrent * _gameController._dataManager.goldDNAActive * (_gameController.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus)) / 100f);
                }
            }
        }
        // The stored rate leaves out the x2 boost. The boost doubles only the displayed value
        // below, and only while boostX2Cooldown is above zero.
        _gameController._dataManager.coinsPS = cpsCurrent;

        coinsPSValueText.text = Utils.RoundNumber(_gameController._dataManager.coinsPS * (_gameController._dataManager.boostX2Cooldown > 0f ? 2 : 1)) + "/" + Localizator.GetLoc("sys_sec");
    }

    public void RefreshGemsValue()
    {
        gemsValueText.text = _gameController._dataManager.GemsTotal.ToString();
    }

    public void ShowEvoShop()
    {
        // Opening the shop is itself a tutorial step, so the tutorial advances only when it is
        // waiting for this click.
        if (PersistentDataManager.Instance.tutorialStep == TutorialStep.clickShop)
        {
            _gameController._tutorial.TutorialForward();
        }
        uiBuyEvo.Show();
        icoNewBuyEvo.SetActive(false);
    }

    public void ShowUpgradeWindow()
    {
        uiUpgrade.Show();
        icoNewUpgrades.SetActive(false);
    }

    public void ShowBoostsWindow()
    {
        uiBoosts.Show();
        icoNewBoost.SetActive(false);
    }

    public void ShowQuestWindow()
    {
        uiMessageQuest.Show();
        icoNewQuest.SetActive(false);
    }

    public void ShowLinkRewardWindow()
    {
        uiMessageGetRewardShareLink.Show();
        uiRewardShareButton.SetActive(false);
    }

    public void ShowGemShop()
    {
        uiGemShop.Show();
    }

    public void ShowEvoPedia()
    {
        uiEvoPedia.Show();
    }

    public void ShowIncubator()
    {
        uiIncubator.Init();
    }

    public void ShowVaultReminder()
    {
        // Rebind resets the animator so the reminder animation replays from the start each time it
        // is shown.
        uiVaultReminderAnimator.Rebind();
        uiVaultReminder.SetActive(true);
        // Marks both the boosts button and the DNA boost entry as new, pointing the player to the
        // vault.
        icoNewBoost.SetActive(true);
        uiBoosts.boostDNANewIco.SetActive(true);
    }

    public void HideVaultReminder()
    {
        uiVaultReminder.SetActive(false);
    }

    public void OnSpawnButtonPressed()
    {
        // Switches to world index 0 and clears that world's new-world marker.
        _gameController.SwitchWorld(0);
        uiWorldSelector.icoNewWorld[0].SetActive(false);
    }

    public void WarpFXActivate()
    {
        fx_timewarp.SetActive(true);
        // The coroutine turns the effect off after 1.8 seconds; WaitResetFX does the same for the
        // reset effect.
        StartCoroutine(WaitWarp());
    }

    IEnumerator WaitWarp()
    {
        yield return new WaitForSeconds(1.8f);
        fx_timewarp.SetActive(false);
    }

    public void ResetWorldFXActivate()
    {
        fx_ResetWorld.SetActive(true);
        StartCoroutine(WaitResetFX());
    }

    IEnumerator WaitResetFX()
    {
        yield return new WaitForSeconds(1.8f);
        fx_ResetWorld.SetActive(false);
    }

    #endregion
}
