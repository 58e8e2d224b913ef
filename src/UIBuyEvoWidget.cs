/*
 * One row of the creature shop for a single evolution level, offering coins, gems or a rewarded ad
 * to spawn that creature. RefreshWidget decides whether the row is visible, fills in its texts and
 * images, and computes the coin price that OnBuyPressed later charges. Coin and gem purchases both
 * spawn the creature in the current branch, update purchase counters and quest progress, save, and
 * refresh the row. Only coin purchases raise the coin price.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolution;

public class UIBuyEvoWidget : MonoBehaviour
{
    public int evoLevel;
    public Image evoImg;
    public GameObject icoNew;
    public Text icoNewText;
    public Text evoNameText;
    public Text purchasedText;
    public Text coinsPSText;
    public Text secondsText;
    public Button buyButton;
    public RewardVideoButtonWidget watchAdButton;
    public Text evoPriceVal;
    public Text evoPriceGemVal;
    public Text evoPurchasedVal;
    /// <summary>
    /// Set only by RefreshWidget; OnBuyPressed charges whatever the last refresh computed.
    /// </summary>
    private float evoPrice;
    private GameController _gameController;
    /// <summary>
    /// Base coin price per level, indexed by evoLevel; the shop never uses index 0.
    /// </summary>
    private float[] evoPriceStartArray = new float[] { 0f, 100f, 200f, 325f, 1050f, 2850f, 7200f, 18700f, 47520f, 285000f, 1500000f, 3450000f, 8500000f, 22000000f, 60000000f, 156510000f, 408000000f, 966000000f, 2343600000f, 8676900000f, 28122000000f, 84150000000f, 226380000000f, 583920000000f, 1404000000000f, 5151300000000f, 15739200000000f, 42165000000000f, 107203200000000f, 268026000000000f, 641044800000000f, 2155836000000000f, 6561600000000000f, 18560520000000000f, 52073580000000000f, 149895180000000000f, 421848000000000000f, 1874928000000000000f, 6562320000000000000f, 19827702000000000000f, 54139680000000000000f, 140154180000000000000f, 348042440000000000000f };
    /// <summary>
    /// Fixed gem price per level, indexed the same way and not scaled by purchases.
    /// </summary>
    private int[] evoPriceGemArray = new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 5, 6, 7, 8, 9, 10, 10, 12, 12, 14, 14, 16, 16, 18, 18, 20, 20, 24, 24, 28, 28, 32, 32, 38, 38, 44, 44, 50, 50, 58, 58, 66, 66, 74, 74 };

    void Start()
    {
        _gameController = GameController.instance;
    }

    public void OnBuyPressed()
    {
        // Every buy path first asks Utils.CheckPurchaseAvailability and does nothing if it
        // refuses.
        if (!Utils.CheckPurchaseAvailability(evoLevel)) {
			return;
		}

        // With too few coins the code goes straight to the refresh with no message, unlike the gem
        // path.
        if (_gameController._dataManager.coins >= evoPrice)
        {
            _gameController._dataManager.coins -= evoPrice;
            _gameController._uiIngame.RefreshCoinsValue();

            _gameController.SpawnCreatureAtRandomPos(evoLevel, -1, PersistentDataManager.Instance.currentBranch);

            _gameController._dataManager.creaturesPurchased[evoLevel]++;
            // This counter is the exponent in the coin price, so each coin purchase makes the next
            // one cost more.
            _gameController._dataManager.creaturesPurchasedCoins[evoLevel]++;

			GameController.instance._dataManager.taskData.coinsSpent += evoPrice;
			UITask.instance.RefreshValues();

            // Quest progress counts only while the current quest is about buying creatures and is
            // not yet complete.
            if (QuestManager.instance.GetCurrentQuestData().taskType == TaskType.buyEvos && !_gameController._dataManager.questData.isQuestComplete)
            {
                _gameController._dataManager.questData.evosPurchased++;
                QuestManager.instance.RefreshValues();
            }
            PersistentDataManager.Instance.Save();

        }
        RefreshWidget();
    }

    public void OnBuyGemsPressed()
    {
		if (!Utils.CheckPurchaseAvailability(evoLevel))
		{
			return;
		}

        if (_gameController._dataManager.GemsTotal >= evoPriceGemArray[evoLevel])
		{
			_gameController._dataManager.GemsSpend(evoPriceGemArray[evoLevel]);
			_gameController._uiIngame.RefreshGemsValue();

			_gameController.SpawnCreatureAtRandomPos(evoLevel, -1, PersistentDataManager.Instance.currentBranch);

			// Gem purchases increment only the total purchased, so the coin price is unchanged.
			_gameController._dataManager.creaturesPurchased[evoLevel]++;
			if (QuestManager.instance.GetCurrentQuestData().taskType == TaskType.buyEvos && !_gameController._dataManager.questData.isQuestComplete)
			{
                _gameController._dataManager.questData.evosPurchased++;
                QuestManager.instance.RefreshValues();
			}
			PersistentDataManager.Instance.Save();

        }
		else
		{
			_gameController._uiIngame.uiMessageNoGems.Show();
		}
        RefreshWidget();
    }

	public void OnWatchAdPressed()
	{
		if (!Utils.CheckPurchaseAvailability(evoLevel))
		{
			return;
		}

		// The shop closes before the ad; the reward type and level are stored for the creature
		// reward.
		_gameController._uiIngame.uiBuyEvo.Hide();
		PrepareRewards();
		AdManager.instance.ShowRewardedVideo();
    }

	private void PrepareRewards()
	{
		AdManager.instance._rewardType = RewardType.creature;
		AdManager.instance._rewardLevel = evoLevel;
	}

    public void RefreshWidget()
    {
		// Covers a refresh that comes before Start has cached the controller, such as the one
		// UIBuyEvo.AddWidgets makes right after cloning.
		if (_gameController == null)
        {
			_gameController = GameController.instance;
        }

		// Rows above evoMaxLevel - 2 are hidden; e.g. with evoMaxLevel 10, levels 1 to 8 are
		// shown.
		if (evoLevel > _gameController._dataManager.creaturesInvent.Length || evoLevel > _gameController._dataManager.evoMaxLevel - 2)
		{
			gameObject.SetActive(false);
			return;
		}
		else {
			gameObject.SetActive(true);
		}

		// The ad offer appears only on the highest level shown (evoMaxLevel - 2).
		if (_gameController._dataManager.evoMaxLevel - 2 == evoLevel)
		{
			watchAdButton.gameObject.SetActive(true);
			watchAdButton.OnStart();
		}
		else{
			watchAdButton.gameObject.SetActive(false);
		}

		purchasedText.text = Localizator.GetLoc("shop_purschase");
		// D2 pads the level, so level 5 reads the key creature_05.
		evoNameText.text = Localizator.GetLoc("creature_" + evoLevel.ToString("D2"));
        // Sprite arrays start at level 1, hence the index evoLevel - 1.
        evoImg.sprite = GameController.instance._uiIngame.uiNewEvo.evoImages[evoLevel - 1];
        // Above level 30, the culture and war branches swap in their own sprite and name; science
        // keeps the base ones.
        if (evoLevel > 30)
        {
            if (PersistentDataManager.Instance.currentBranch == BranchType.culture)
            {
                evoImg.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesCulture[evoLevel - 1];
                evoNameText.text = Localizator.GetLoc("creature_" + evoLevel.ToString("D2") + "_culture");
            }
            if (PersistentDataManager.Instance.currentBranch == BranchType.war)
            {
                evoImg.sprite = GameController.instance._uiIngame.uiNewEvo.evoImagesWar[evoLevel - 1];
                evoNameText.text = Localizator.GetLoc("creature_" + evoLevel.ToString("D2") + "_war");
            }
        }
		// Shown income is the prefab's coinsPS scaled by 1 + goldDNAActive × (GOLD_DNA_MULTIPLIER
		// + upgradeDNABonus) / 100; e.g. 2 active with a combined 50 doubles it.
		coinsPSText.text = Utils.RoundNumber(_gameController.creaturesPrefab[evoLevel].GetComponent<CreatureMover>().coinsPS * (1f + (_gameController._dataManager.goldDNAActive * (_gameController.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus) / 100f)));
		secondsText.text = "/"+Localizator.GetLoc("sys_sec");

        evoPurchasedVal.text = _gameController._dataManager.creaturesPurchased[evoLevel].ToString();
        
        // Price = floor(base × BUY_EVO_MULTIPLIER ^ coin purchases); e.g. level 2 with a
        // multiplier of 1.1 after 3 coin purchases: 200 × 1.331 = 266.2, charged as 266.
        evoPrice = Mathf.Floor(evoPriceStartArray[evoLevel] * Mathf.Pow(GameController.instance.BUY_EVO_MULTIPLIER, _gameController._dataManager.creaturesPurchasedCoins[evoLevel]));
        
        // The button and the price color follow whether current coins cover the price; the gem
        // price gets no such check here.
        if (evoPrice > _gameController._dataManager.coins)
        {
            buyButton.interactable = false;
            evoPriceVal.color = Color.grey;
        }
        else
        {
            buyButton.interactable = true;
            evoPriceVal.color = Color.white;
        }
        evoPriceVal.text = Utils.RoundNumber(evoPrice);
        evoPriceGemVal.text = evoPriceGemArray[evoLevel].ToString();

		icoNewText.text = Localizator.GetLoc("sys_new");
		// The new marker shows until UIBuyEvo.OnDisable copies the current unlock flags over the
		// old ones.
		if (_gameController._dataManager.creaturesUnlockedOld[evoLevel] != _gameController._dataManager.creaturesUnlocked[evoLevel])
		{
			icoNew.SetActive(true);
		}
		else
		{
			icoNew.SetActive(false);
		}
    }
}
