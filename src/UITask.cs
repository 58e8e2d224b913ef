/*
 * Runs a cycle of six tasks: tap, income, merge, spend, egg and fuse. RefreshTask moves to the
 * next task and derives its target and reward from evoMaxLevel and coinsPS, storing them in the
 * shared taskData. RefreshValues checks progress and calls CompleteTask. GetReward pays out and
 * starts the next task. RefreshUI draws whichever task is current.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITask : MonoBehaviour
{
	public Image progressImage;
	public Image progressImageBig;
	public GameObject taskInfoPanel;
	public Text descriptionText;
	public Text rewardText;
	public GameObject rewardCoinsImage;
	public GameObject rewardGemsImage;
	public Text progressText;
	public GameObject completeImage;
	public Button rewardButton;
	public GameObject closeImage;
	private GameController _gameController;
	/// <summary>
	/// Set in Awake; the last component to wake owns it.
	/// </summary>
	public static UITask instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		_gameController = GameController.instance;
		RefreshValues();
		HideInfoPanel();
		// Restores the reward button and complete mark from saved data on load.
		rewardButton.gameObject.SetActive(_gameController._dataManager.taskData.isTaskComplete);
		completeImage.SetActive(_gameController._dataManager.taskData.isTaskComplete);
	}

	public void OnClick()
	{
		taskInfoPanel.SetActive(true);
		RefreshUI();
	}

	public void HideInfoPanel()
	{
		taskInfoPanel.SetActive(false);
	}

	public void RefreshTask()
	{
		// Fetched lazily because this may be called before Start has run.
		if (_gameController == null)
		{
			_gameController = GameController.instance;
		}
		// No new task is issued below level 3, while RefreshValues waits until level 4.
		if (_gameController._dataManager.evoMaxLevel < 3)
			return;
		// Cycles 1 to 6, wrapping 6 → 7 → 1; a saved value of 0 moves to task 1.
		_gameController._dataManager.taskData.currentTask += 1;
		if (_gameController._dataManager.taskData.currentTask > 6)
		{
			_gameController._dataManager.taskData.currentTask = 1;
		}
		_gameController._dataManager.taskData.isTaskComplete = false;
		rewardButton.gameObject.SetActive(_gameController._dataManager.taskData.isTaskComplete);
		completeImage.SetActive(_gameController._dataManager.taskData.isTaskComplete);
		// Both progress bars restart empty for the new task.
		progressImage.fillAmount = progressImageBig.fillAmount = 0f;
		switch (_gameController._dataManager.taskData.currentTask)
		{
			case 1://tap evos
				_gameController._dataManager.taskData.isRewardGem = false;
				_gameController._dataManager.taskData.evosTapped = 0;
				// At level 5 the target is 50 taps, and the reward is 100 times the current income
				// in coins.
				_gameController._dataManager.taskData.evosToTap = _gameController._dataManager.evoMaxLevel * 10;
				_gameController._dataManager.taskData.taskReward = _gameController._dataManager.coinsPS * 100;
				// reward - x100 coin income
				break;

			case 2://make money
				_gameController._dataManager.taskData.isRewardGem = true;
				_gameController._dataManager.taskData.coinsPSold = _gameController._dataManager.coinsPS;
				// Target income is 1.5 times the current income, floored; the gem reward is
				// level/5 rounded up, so level 12 gives 3.
				_gameController._dataManager.taskData.coinsPSnew = Mathf.Floor(_gameController._dataManager.coinsPS * 1.5f);
				_gameController._dataManager.taskData.taskReward = Mathf.Ceil(_gameController._dataManager.evoMaxLevel / 5f);
				break;

			case 3://merge evos
				_gameController._dataManager.taskData.isRewardGem = false;
				_gameController._dataManager.taskData.evosMerged = 0;
				// At level 5 the target is 25 merges.
				_gameController._dataManager.taskData.evosToMerge = _gameController._dataManager.evoMaxLevel * 5;
				_gameController._dataManager.taskData.taskReward = _gameController._dataManager.coinsPS * 100;
				//task: merge some evos
				break;

			case 4://spend money
				_gameController._dataManager.taskData.isRewardGem = true;
				_gameController._dataManager.taskData.coinsSpent = 0;
				// With an income of 10 at level 5, the target is 2500 coins; the reward is 1 gem.
				_gameController._dataManager.taskData.coinsToSpend = _gameController._dataManager.coinsPS * 50 * _gameController._dataManager.evoMaxLevel;
				_gameController._dataManager.taskData.taskReward = 1;
				//task: spend some money
				break;

			case 5://awake eggs
				_gameController._dataManager.taskData.isRewardGem = false;
				_gameController._dataManager.taskData.eggsAwakened = 0;
				// At level 5 the target is 15 eggs, and the reward is 50 times the income in
				// coins.
				_gameController._dataManager.taskData.eggsToAwake = _gameController._dataManager.evoMaxLevel * 3;
				_gameController._dataManager.taskData.taskReward = _gameController._dataManager.coinsPS * 50;
				//task: awake some eggs
				//reward - cois
				break;

			case 6://make fuse evos
				_gameController._dataManager.taskData.isRewardGem = true;
				_gameController._dataManager.taskData.evosFused = 0;
				_gameController._dataManager.taskData.evosToFuse = 10;
				// Asks for 10 creatures of four levels below the maximum, so level 12 asks for
				// level 8; the reward is 3 gems.
				_gameController._dataManager.taskData.evosToFuseLevel = _gameController._dataManager.evoMaxLevel - 4;
				_gameController._dataManager.taskData.taskReward = Mathf.CeilToInt(_gameController._dataManager.evoMaxLevel / 5f);
				//reward - gems
				break;


			default:
				break;
		}
		// Redraws at once so the panel shows the new task.
		RefreshUI();

	}

	public void RefreshValues()
	{
		if (_gameController == null)
		{
			_gameController = GameController.instance;
		}
		if (_gameController._dataManager.evoMaxLevel < 4)
			return;
		// A completed task is not checked again until its reward is taken.
		if (_gameController._dataManager.taskData.isTaskComplete)
			return;
		switch (_gameController._dataManager.taskData.currentTask)
		{
			case 1://tap evos
				if (_gameController._dataManager.taskData.evosTapped >= _gameController._dataManager.taskData.evosToTap)
				{
					CompleteTask();
				}
				break;

			case 2://make money
				// Compares live income, not the stored start value.
				if (_gameController._dataManager.coinsPS >= _gameController._dataManager.taskData.coinsPSnew)
				{
					CompleteTask();
				}
				break;

			case 3://merge evos
				if (_gameController._dataManager.taskData.evosMerged >= _gameController._dataManager.taskData.evosToMerge)
				{
					CompleteTask();
				}
				break;

			case 4://spend money
				if (_gameController._dataManager.taskData.coinsSpent >= _gameController._dataManager.taskData.coinsToSpend)
				{
					CompleteTask();
				}
				break;

			case 5://awake eggs
				if (_gameController._dataManager.taskData.eggsAwakened >= _gameController._dataManager.taskData.eggsToAwake)
				{
					CompleteTask();
				}
				break;

			case 6://make fuse evos
				if (_gameController._dataManager.taskData.evosFused >= _gameController._dataManager.taskData.evosToFuse)
				{
					CompleteTask();
				}
				break;

			default:
				break;
		}
		RefreshUI();
	}

	/// <summary>
	/// Saves the completed flag, shows the reward button and mark and hides the close image;
	/// GetReward shows the close image again.
	/// </summary>
	public void CompleteTask()
	{
		_gameController._dataManager.taskData.isTaskComplete = true;
		rewardButton.gameObject.SetActive(_gameController._dataManager.taskData.isTaskComplete);
		completeImage.SetActive(_gameController._dataManager.taskData.isTaskComplete);
		closeImage.SetActive(false);
	}

	public void GetReward()
	{
		// Pays coins or gems according to the flag RefreshTask set, then starts the next task.
		if (!_gameController._dataManager.taskData.isRewardGem)
		{
			_gameController.AddCoins(_gameController._dataManager.taskData.taskReward);
		}
		else
		{
			_gameController.AddGems(_gameController._dataManager.taskData.taskReward);
		}
		closeImage.SetActive(true);
		RefreshTask();
	}

	public void RefreshUI()
	{
		if (_gameController == null)
		{
			_gameController = GameController.instance;
		}
		switch (_gameController._dataManager.taskData.currentTask)
		{
			case 1://tap evos
				// Float casts keep the fraction: 25 of 50 fills half the bar.
				float _progress = (float)_gameController._dataManager.taskData.evosTapped / (float)_gameController._dataManager.taskData.evosToTap;
				progressImageBig.fillAmount = progressImage.fillAmount = _progress;
				progressText.text = _gameController._dataManager.taskData.evosTapped + "/" + _gameController._dataManager.taskData.evosToTap;
				descriptionText.text = string.Format(Evolution.Localizator.GetLoc("task_00"), _gameController._dataManager.taskData.evosToTap);
				rewardText.text = Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.taskReward);
				break;

			case 2://make money
				// Progress is measured from the income at task start: start 100, target 150, now
				// 120 gives 0.4.
				_progress = ((_gameController._dataManager.coinsPS - _gameController._dataManager.taskData.coinsPSold) / (_gameController._dataManager.taskData.coinsPSnew - _gameController._dataManager.taskData.coinsPSold));
				progressImageBig.fillAmount = progressImage.fillAmount = _progress;
				progressText.text = Evolution.Utils.RoundNumber(_gameController._dataManager.coinsPS) + "/" + Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.coinsPSnew);
				descriptionText.text = string.Format(Evolution.Localizator.GetLoc("task_01"), Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.coinsPSnew));
				rewardText.text = _gameController._dataManager.taskData.taskReward.ToString();
				break;

			case 3://merge evos
				_progress = _gameController._dataManager.taskData.evosMerged / _gameController._dataManager.taskData.evosToMerge;
				progressImageBig.fillAmount = progressImage.fillAmount = _progress;
				progressText.text = _gameController._dataManager.taskData.evosMerged.ToString() + "/" + _gameController._dataManager.taskData.evosToMerge.ToString();
				descriptionText.text = string.Format(Evolution.Localizator.GetLoc("task_02"), _gameController._dataManager.taskData.evosToMerge);
				rewardText.text = Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.taskReward);
				break;

			case 4://spend money
				_progress = _gameController._dataManager.taskData.coinsSpent / _gameController._dataManager.taskData.coinsToSpend;
				progressImageBig.fillAmount = progressImage.fillAmount = _progress;
				progressText.text = Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.coinsSpent) + "/" + Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.coinsToSpend);
				descriptionText.text = string.Format(Evolution.Localizator.GetLoc("task_03"), Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.coinsToSpend));
				// Fixed text matching the reward of 1 set for this task in RefreshTask.
				rewardText.text = "1 ";
				break;

			case 5://awake eggs
				_progress = (float)_gameController._dataManager.taskData.eggsAwakened / (float)_gameController._dataManager.taskData.eggsToAwake;
				progressImageBig.fillAmount = progressImage.fillAmount = _progress;
				progressText.text = _gameController._dataManager.taskData.eggsAwakened + "/" + _gameController._dataManager.taskData.eggsToAwake;
				descriptionText.text = string.Format(Evolution.Localizator.GetLoc("task_04"), _gameController._dataManager.taskData.eggsToAwake);
				rewardText.text = Evolution.Utils.RoundNumber(_gameController._dataManager.taskData.taskReward) ;
				break;

			case 6://make fuse evos
				_progress = (float)_gameController._dataManager.taskData.evosFused / (float)_gameController._dataManager.taskData.evosToFuse;
				progressImageBig.fillAmount = progressImage.fillAmount = _progress;
				progressText.text = _gameController._dataManager.taskData.evosFused + "/" + _gameController._dataManager.taskData.evosToFuse;
				// Inserts the count and the localized creature name, e.g. "creature_08" for level
				// 8.
				descriptionText.text = string.Format(Evolution.Localizator.GetLoc("task_05"), _gameController._dataManager.taskData.evosToFuse, Evolution.Localizator.GetLoc("creature_" + _gameController._dataManager.taskData.evosToFuseLevel.ToString("D2")));
				rewardText.text = _gameController._dataManager.taskData.taskReward.ToString() ;
				break;


			default:
				break;
		}
		// Exactly one reward icon is shown, chosen by the gem flag.
		rewardCoinsImage.SetActive(!_gameController._dataManager.taskData.isRewardGem);
		rewardGemsImage.SetActive(_gameController._dataManager.taskData.isRewardGem);
	}
}
