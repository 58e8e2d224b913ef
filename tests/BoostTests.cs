using System.Linq;
using UnityEngine;
using Xunit;

public class BoostTests
{
    // Job 12: in the boosts window an ad doubles the income for two hours and gems buy an hour of
    // time warp: an hour's income (doubled in the boost), world 0 filled with eggs.
    [Fact]
    public void AdDoublesIncomeAndGemsWarpAnHour()
    {
        Game.Reach(6);
        Assert.True(Game.Ui.boostsButton.activeSelf);
        Game.Data.gems = 30;
        Game.Data.gemsPurchased = 0;
        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Do("call UIBoosts OnX2BoostPressed");
        Game.Run(0.1f);
        Assert.False(Game.Ui.uiBoosts.IsActive());
        Assert.InRange(Game.Data.boostX2Cooldown, 7199f, 7200f);
        Assert.True(Game.Ui.uiBoostX2.activeSelf);
        float cps = Game.Data.coinsPS;
        Assert.Equal(Evolution.Utils.RoundNumber(cps * 2) + "/sec", Game.Ui.coinsPSValueText.text);

        Game.Do("call UIIngame ShowBoostsWindow");
        Assert.False(Game.Ui.uiBoosts.boostX2Button.interactable);
        float coins = Game.Data.coins;
        Game.Do("call UIBoosts OnTimewarp1HPressed");
        Assert.Equal(10, Game.Data.gems);
        Assert.Equal(coins + 3600 * cps * 2, Game.Data.coins, 0);
        Assert.Equal(Game.Data.maxCreaturesNum, Game.Data.worldData[0].creaturesNum);
        Assert.Equal(2, Game.Data.questData.boostsUsed);
        Assert.Empty(Game.Errors);
    }

    // Timewarp doubles only the part still in the x2 boost and runs the boost down; the 8 h warp
    // costs its gems, too few gems show the no-gems message; the ad warp lasts its minutes and
    // uses a video.
    [Fact]
    public void WarpsPayTheirTimeAndDoubleOnlyTheBoostedPart()
    {
        Game.Reach(6);
        Game.Data.boostX2Cooldown = 600;
        Game.Ui.uiBoostX2.SetActive(true);
        Game.Data.gems = 120;
        Game.Data.gemsPurchased = 0;
        float cps = Game.Data.coinsPS, coins = Game.Data.coins;
        Game.Do("call UIBoosts OnTimewarp8HPressed");
        Assert.Equal(20, Game.Data.gems);
        Assert.Equal(coins + (28800 - 600) * cps + 600 * 2 * cps, Game.Data.coins, 0);
        Game.Run(0.1f);
        Assert.Equal(0f, Game.Data.boostX2Cooldown);
        Assert.False(Game.Ui.uiBoostX2.activeSelf);

        coins = Game.Data.coins;
        Game.Do("call UIBoosts OnTimewarp8HPressed");
        Assert.True(Game.Ui.uiMessageNoGems.IsActive());
        Assert.Equal(20, Game.Data.gems);
        Assert.Equal(coins, Game.Data.coins);
        Game.CloseWindows();

        Game.Do("call UIBoosts OnTimewarpADPressed");
        Game.Run(0.1f);
        Assert.Equal(coins + 5 * 60 * cps, Game.Data.coins, 0);
        Assert.Equal(Game.Controller.REWARD_VIDEO_MAX - 1, Game.Data.rewardVideosLeft);
        Assert.Empty(Game.Errors);
    }

    // Job 13: the merger hatches every egg of world 0, merges the pairs and cools down; pressed
    // while cooling it offers to finish the cooldown for gems or an ad.
    [Fact]
    public void MergerHatchesEggsMergesPairsAndCoolsDown()
    {
        Game.Reach(6);
        Game.Spawn(1);
        Game.Spawn(3);
        Game.Spawn(3);
        Game.CloseWindows();
        Assert.Contains(Game.Creatures(), c => c.creatureLevel == 0);

        Game.Do("call GameController OnMergerPressed");
        Game.Run(2f);
        var levels = Game.Creatures().Select(c => c.creatureLevel).ToList();
        Assert.DoesNotContain(0, levels);
        Assert.Equal(levels.Count, levels.Distinct().Count());
        Assert.InRange(Game.Data.mergerCooldown, 590f, 600f);
        Assert.True(Game.Ui.uiMergerTimer.activeSelf);
        Game.CloseWindows();
        Assert.Equal(0, Game.Controller.isGui);

        Game.Data.gems = 10;
        Game.Data.gemsPurchased = 0;
        Game.Do("call GameController SpawnEgg");
        Game.Do("call GameController OnMergerPressed");
        Assert.True(Game.Ui.uiMergerSpeedup.IsActive());
        Game.Do("call UIMergerSpeedup OnSpeedupGemsPressed");
        Assert.Equal(0, Game.Data.gems);
        Game.Run(1f);
        Assert.False(Game.Ui.uiMergerSpeedup.IsActive());
        Assert.DoesNotContain(Game.Creatures(), c => c.creatureLevel == 0);

        Game.CloseWindows();
        Game.Data.mergerCooldown = 100;
        Game.Do("call GameController OnMergerPressed");
        Game.Do("call UIMergerSpeedup OnSpeedupAdPressed");
        Game.Run(0.1f);
        Assert.InRange(Game.Data.mergerCooldown, 599f, 600f);
        Assert.Empty(Game.Errors);
    }

    // The merger merges in worlds 0 up to its upgrade level only, and leaves a pair whose child's
    // world is full.
    [Fact]
    public void MergerCoversWorldsUpToItsLevelAndKeepsPairsWhoseNextWorldIsFull()
    {
        Game.Reach(6);
        Game.Spawn(8);
        Game.Spawn(8);
        Game.Spawn(12);
        Game.Spawn(12);
        Game.CloseWindows();
        Game.Data.worldData[2].creaturesNum = Game.Data.maxCreaturesNum;

        Game.Do("call GameController OnMergerPressed");
        Game.Run(2f);
        Assert.Equal(2, Game.Creatures(1).Count(c => c.creatureLevel == 8));

        Game.Data.upgradesData.merger = 1;
        Game.Data.mergerCooldown = 0;
        Game.Do("call GameController OnMergerPressed");
        Game.Run(2f);
        Assert.Single(Game.Creatures(1), c => c.creatureLevel == 9);
        Assert.Equal(2, Game.Creatures(1).Count(c => c.creatureLevel == 12));
        Assert.Empty(Game.Errors);
    }

    static void MergePair(int level)
    {
        var a = Game.Spawn(level);
        var b = Game.Spawn(level);
        Game.CloseWindows();
        Game.Drag(b.gameObject, a.gameObject);
    }

    // Job 23: once level 6 is reached each merge puts a gem into the DNA vault; passing 500 shows
    // the vault reminder once.
    [Fact]
    public void MergesFromLevelSixFillTheVaultWithRemindersFrom500()
    {
        Game.Reach(5);
        MergePair(1);
        Assert.Equal(0f, Game.Data.dnaBankValue);
        Game.Spawn(6);
        MergePair(1);
        Assert.Equal(1f, Game.Data.dnaBankValue);
        Assert.Equal("1", Game.Ui.dnaBankPanel.gemsQuantityText.text);
        Assert.False(Game.Ui.uiVaultReminder.activeSelf);

        Game.Data.dnaBankValue = 499;
        MergePair(8);
        Assert.True(Game.Ui.uiVaultReminder.activeSelf);
        Assert.True(Game.Data.vaultReminder._500);
        Assert.False(Game.Data.vaultReminder._1000);
        Assert.True(Game.Ui.uiBoosts.boostDNANewIco.activeSelf);
        Game.Do("call UIIngame HideVaultReminder");
        MergePair(8);
        Assert.Equal(501f, Game.Data.dnaBankValue);
        Assert.False(Game.Ui.uiVaultReminder.activeSelf);

        Game.Data.dnaBankValue = 9999;
        MergePair(8);
        Assert.True(Game.Ui.uiVaultReminder.activeSelf);
        Assert.True(Game.Data.vaultReminder._10000 && Game.Data.vaultReminder._5000);
        Assert.Empty(Game.Errors);
    }
}
