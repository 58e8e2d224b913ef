/*
 * Tests the daily reward calendar. ComeBack quits, restarts, backdates the last claim and sets the
 * streak, then presses play, so each return goes through a real launch with chosen timing. Claims
 * go through the reward window's "call" commands, and results are read from the saved dailyReward
 * data, the gem and coin totals and the window's widgets. The tests cover day 1, day 2, the
 * 24-hour and two-day timing, the level 7 gate, a blocked creature day, the vault day and the day
 * 10 cap.
 */
using System;
using System.Linq;
using Xunit;

public class DailyRewardTests
{
    static UIDailyReward Window => Game.Find<UIDailyReward>();

    // Quits and comes back with the last claim the given hours ago and the streak given.
    static void ComeBack(double hoursSinceClaim, int streak)
    {
        Game.Do("quit");
        Game.Start();
        // The values are written after Game.Start and before play is pressed, so they replace what
        // Start loaded. "O" is the round-trip ISO 8601 format, in local time from DateTime.Now.
        Game.Data.dailyReward.lastRewardClaimedTime = DateTime.Now.AddHours(-hoursSinceClaim).ToString("O");
        Game.Data.dailyReward.rewardsInRow = streak;
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(0.5f);
    }

    // Job 16: level 7 brings the daily reward: day 1 pays 5 gems; 24 hours later day 2 pays ten
    // minutes of income.
    [Fact]
    public void DailyRewardPaysDayOneThenDayTwoAfter24Hours()
    {
        Game.Reach(7);
        Assert.True(Game.Ui.uiDailyRewardButton.activeSelf);
        int gems = Game.Data.GemsTotal;
        Game.Do("call UIDailyReward Show");
        // Child 0 is day 1, and frame_ac is active on the day about to be claimed.
        Assert.True(Window.rewardsContainer.transform.GetChild(0).GetComponent<UIDailyRewardWidget>().frame_ac.activeSelf);
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.Equal(gems + 5, Game.Data.GemsTotal);
        Assert.Equal(1, Game.Data.dailyReward.rewardsInRow);
        Assert.False(Game.Ui.uiDailyRewardButton.activeSelf);
        Assert.False(Window.IsActive());

        // 25 hours after a claim with a streak of 1, day 2 (child 1) is due.
        ComeBack(25, 1);
        Assert.True(Game.Ui.uiDailyRewardButton.activeSelf);
        Game.Do("call UIDailyReward Show");
        var day2 = Window.rewardsContainer.transform.GetChild(1).GetComponent<UIDailyRewardWidget>();
        Assert.True(day2.frame_ac.activeSelf);
        // Day 2 pays 600 seconds of income and shows it in RoundNumber form. The coin check below
        // allows a difference of up to 0.5.
        Assert.Equal(Evolution.Utils.RoundNumber(Game.Data.coinsPS * 600), day2.valueText.text);
        float coins = Game.Data.coins;
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.Equal(coins + Game.Data.coinsPS * 600, Game.Data.coins, 0);
        Assert.Equal(2, Game.Data.dailyReward.rewardsInRow);
        Assert.Equal(2, Game.Data.dailyReward.daysRewarded);
        Assert.Empty(Game.Errors);
    }

    // Timing: within 24 hours nothing is due; two days away restart the streak at day 1; below
    // level 7 only a world reset brings the reward.
    [Fact]
    public void RewardDueAfter24HoursAndStreakRestartsAfterTwoDays()
    {
        Game.Reach(7);
        // 23 hours is under a day, so nothing is due and the streak of 4 is kept.
        ComeBack(23, 4);
        Assert.False(Game.Ui.uiDailyRewardButton.activeSelf);
        Assert.Equal(4, Game.Data.dailyReward.rewardsInRow);

        // 49 hours is over two days, so the streak drops to 0 and day 1's 5 gems are paid again.
        ComeBack(49, 4);
        Assert.True(Game.Ui.uiDailyRewardButton.activeSelf);
        Assert.Equal(0, Game.Data.dailyReward.rewardsInRow);
        int gems = Game.Data.GemsTotal;
        Game.Do("call UIDailyReward Show");
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.Equal(gems + 5, Game.Data.GemsTotal);

        // With evoMaxLevel lowered to 6, the button stays hidden until one world reset has been
        // made.
        Game.Data.evoMaxLevel = 6;
        ComeBack(30, 1);
        Assert.False(Game.Ui.uiDailyRewardButton.activeSelf);
        Game.Data.worldResets = 1;
        ComeBack(30, 1);
        Assert.True(Game.Ui.uiDailyRewardButton.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // The calendar: day 4 a creature of the best level (kept for later when there is no room),
    // day 8 500 vault gems, past day 10 the streak keeps paying day 10.
    [Fact]
    public void CalendarPaysCreatureVaultAndStaysOnDayTen()
    {
        Game.Reach(7);
        // A streak of 3 makes day 4, the creature, due. With world 1 full, the claim shows the
        // no-room message and the streak stays 3 until there is room.
        ComeBack(25, 3);
        Game.Data.worldData[1].creaturesNum = Game.Data.maxCreaturesNum;
        Game.Do("call UIDailyReward Show");
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.True(Game.Ui.uiMessageNoRoom.IsActive());
        Assert.Equal(3, Game.Data.dailyReward.rewardsInRow);
        // Setting the count back to the real number of creatures frees room, so the second claim
        // places a level 7 creature and advances the streak to 4.
        Game.Data.worldData[1].creaturesNum = Game.Creatures(1).Count;
        Game.CloseWindows();
        Game.Do("call UIDailyReward Show");
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.Equal(2, Game.Creatures(1).Count(c => c.creatureLevel == 7));
        Assert.Equal(4, Game.Data.dailyReward.rewardsInRow);

        // A streak of 7 makes day 8 (index 7) due. The first seven days show check marks, and the
        // claim adds 500 to the vault.
        ComeBack(25, 7);
        Game.Do("call UIDailyReward Show");
        var days = Window.rewardsContainer.GetComponentsInChildren<UIDailyRewardWidget>();
        Assert.True(days.Take(7).All(d => d.checkMark.activeSelf));
        Assert.Equal("500", days[7].valueText.text);
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.Equal(500f, Game.Data.dnaBankValue, 0);

        // A streak of 12 is past day 10, so the claim pays day 10's 25 gems.
        ComeBack(25, 12);
        int gems = Game.Data.GemsTotal;
        Game.Do("call UIDailyReward Show");
        Game.Do("call UIDailyReward OnCollectPressed");
        Assert.Equal(gems + 25, Game.Data.GemsTotal);
        Assert.Empty(Game.Errors);
    }
}
