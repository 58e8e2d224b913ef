/*
 * Decides whether the daily reward button is shown by comparing the stored last-claim time with
 * the current local time. CheckRewards runs at Start and on each GetSecondsLeft call, and it first
 * hides the button. It shows the button once one full day has passed. After two or more days it
 * clears the stored time and streak and rechecks, which takes the no-claim branch and shows the
 * button. DailyRewardCollect stores the now value from the latest check, so a check must run
 * before it.
 */
using UnityEngine;
using System;
using System.Globalization;

public class DailyRewardController : MonoBehaviour {

    private DateTime now;
    private DateTime lastRewardClaimedTime;
    private int daysRewarded;
    /// <summary>
    /// Round-trip date format, used both for writing and for parsing the stored time.
    /// </summary>
    private const string FMT = "O";
    bool isInfoShowed;
    public float secondsLeft;
    public static DailyRewardController instance;
    public GameController _gameController;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        CheckRewards();
    }

    public void InitializeDate()
    {
        now = DateTime.Now;
    }

    public void CheckRewards()
    {
        InitializeDate();

        string lastRewardTime = _gameController._dataManager.dailyReward.lastRewardClaimedTime;
        DateTime resultDate;
        if (!DateTime.TryParse(lastRewardTime, out resultDate))
        {
            lastRewardTime = string.Empty;
        }

        _gameController._uiIngame.uiDailyRewardButton.SetActive(false);

        if (!string.IsNullOrEmpty(lastRewardTime))
        {
            lastRewardClaimedTime = DateTime.ParseExact(lastRewardTime, FMT, CultureInfo.InvariantCulture);
            TimeSpan timeFrom = now - lastRewardClaimedTime;
            // Seconds left until 24 h after the claim. A claim 20 h ago leaves 86400 − 72000 =
            // 14400, and the value goes negative once a day has passed.
            secondsLeft = 24*60*60 - (int)timeFrom.TotalSeconds;
            if (!isInfoShowed)
            {
                Debug.Log(" Last claim was " + (long)timeFrom.TotalHours + " hours ago.");
                isInfoShowed = true;
            }

            // Whole days since the claim, taken by magnitude, so a claim time later than now
            // counts the same way; 30 h gives 1 and 50 h gives 2.
            int daysPassed = (int)(Math.Abs(timeFrom.TotalHours) / 24);

            if (daysPassed == 0)
            {
                return;
            }
            else if (daysPassed >= 1 && daysPassed < 2)
            {
                DailyRewardConfirmed();
            }
            else if(daysPassed >= 2)
            {
                DailyRewardReset();
            }
        }
        else
        {
            Debug.Log("the first time. lastRewardTime = " + lastRewardClaimedTime);
            isInfoShowed = true;
            DailyRewardConfirmed();
        }
    }

    public float GetSecondsLeft()
	{
        CheckRewards();
        return secondsLeft;
	}

    /// <summary>
    /// The button appears only when evoMaxLevel is above 6 or the world has been reset at least
    /// once.
    /// </summary>
    void DailyRewardConfirmed()
    {
            if (_gameController._dataManager.evoMaxLevel > 6 || _gameController._dataManager.worldResets > 0)
            {
                _gameController._uiIngame.uiDailyRewardButton.SetActive(true);
            }
    }
    void DailyRewardReset()
    {
        _gameController._dataManager.dailyReward.lastRewardClaimedTime = string.Empty;
        _gameController._dataManager.dailyReward.rewardsInRow = 0;
        CheckRewards();        
    }

    public void DailyRewardCollect()
    {
        _gameController._dataManager.dailyReward.lastRewardClaimedTime = now.ToString(FMT);
        _gameController._dataManager.dailyReward.daysRewarded++;
        _gameController._dataManager.dailyReward.rewardsInRow++;
        _gameController._dataManager.Save();
    }
}
