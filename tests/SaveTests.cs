using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static string StateFile => Path.Combine(Game.Folder, "state.json");

    // Quits, comes back after the given time away and presses Play.
    static void ComeBack(TimeSpan away)
    {
        Game.Do("quit");
        Game.Start();
        Game.Data.lastLoginTime -= away.Ticks;
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(0.5f);
    }

    // Job 8: the game is saved to state.json; coming back after 10 minutes the piggy bank pays 10%
    // of the income for the time away (x2 for gems), eggs fill world 0, cooldowns run down.
    [Fact]
    public void ComingBackPaysThePiggyBankSpawnsEggsAndRunsDownCooldowns()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Assert.True(File.Exists(StateFile));
        Game.Data.upgradesData.piggyBank = 1;
        Game.Data.mergerCooldown = 300f;
        Game.Data.boostX2Cooldown = 900f;
        Game.Data.gems = 25;
        Game.Data.offerData.starterOfferShowed = true;
        Game.Data.offerData.starterOfferTimeLeft = 3000f;
        float coins = Game.Data.coins;

        ComeBack(TimeSpan.FromMinutes(10));
        Assert.True(Game.Ui.uiPig.IsActive());
        Assert.Equal(" 150", Game.Ui.uiPig.coinsEarnedText.text);
        Assert.Equal(coins + 150f, Game.Data.coins, 1);
        Assert.Equal(16, Game.Creatures().Count);
        Assert.Equal(0f, Game.Data.mergerCooldown);
        Assert.Equal(300f, Game.Data.boostX2Cooldown, 2f);
        Assert.Equal(2400f, Game.Data.offerData.starterOfferTimeLeft, 2f);

        Game.Do("call UIPig OnX2GemsPressed");
        Assert.False(Game.Ui.uiPig.IsActive());
        Assert.Equal(15, Game.Data.gems);
        Assert.Equal(coins + 300f, Game.Data.coins, 1);
        Assert.Empty(Game.Errors);
    }

    // Pauses, shifts the saved time back, resumes.
    static void Resume(TimeSpan away)
    {
        Game.Do("pause");
        Game.Data.lastLoginTime -= away.Ticks;
        Game.Do("resume");
    }

    // CheckPiggy: time away counts up to 1800 s per piggy bank level, the part in the x2 boost
    // doubled, 10% per pig-value level plus one; the window only after more than a minute.
    [Fact]
    public void PiggyBankCapsTheTimeAwayAndDoublesTheBoostedPart()
    {
        Game.New();
        Game.PlayTutorialMerge();
        float coins = Game.Data.coins;
        Resume(TimeSpan.FromHours(1));
        Assert.Equal(coins, Game.Data.coins);
        Assert.False(Game.Ui.uiPig.IsActive());

        Game.Data.upgradesData.piggyBank = 1;
        Game.Data.upgradesData.upgradePigValue = 1;
        Game.Data.boostX2Cooldown = 600f;
        Resume(TimeSpan.FromHours(2));
        // (1200 s x 1.25 + 600 s x 2.5) x 20%
        Assert.Equal(coins + 600f, Game.Data.coins, 1);
        Assert.True(Game.Ui.uiPig.IsActive());
        Assert.Equal(" 600", Game.Ui.uiPig.coinsEarnedText.text);
        Game.Do("call UIPig OnX2Pressed");
        Game.Run(1f);
        Assert.Equal(coins + 1200f, Game.Data.coins, 1);
        Game.CloseWindows();

        coins = Game.Data.coins;
        Resume(TimeSpan.FromSeconds(50));
        Assert.Equal(coins + 50 * 1.25f * 0.2f, Game.Data.coins, 1);
        Assert.False(Game.Ui.uiPig.IsActive());
        Assert.Empty(Game.Errors);
    }

    // PopulateEggsAfterSleep: one egg per spawn interval away, the rest carried into the timer;
    // Timewarp pays the warped time (the boosted part doubled) and fills world 0 with eggs.
    [Fact]
    public void TimeAwayAndTimewarpSpawnEggsAndPayIncome()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Data.upgradesData.eggSpawn = 4;
        Game.Data.spawnTimeLeft = 8f;
        Resume(TimeSpan.FromSeconds(20));
        Assert.Equal(5, Game.Creatures().Count);
        Assert.Equal(4f, Game.Data.spawnTimeLeft, 0.5f);

        Game.Data.boostX2Cooldown = 600f;
        float coins = Game.Data.coins;
        Game.Do("call GameController Timewarp 3600");
        Assert.Equal(coins + (3000 + 600 * 2) * 1.25f, Game.Data.coins, 1);
        Assert.True(Game.Data.boostX2Cooldown <= 0f);
        Assert.Equal(16, Game.Creatures().Count);
        Assert.True(Game.Ui.fx_timewarp.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // Save and load: creatures come back by world, level and branch with their income; eggs
    // outside world 0 are dropped; nothing is saved before the tutorial's merge.
    [Fact]
    public void SavedCreaturesComeBackByWorldLevelAndBranch()
    {
        Game.New();
        Game.Do("quit");
        Assert.False(File.Exists(StateFile));

        Game.PlayTutorialMerge();
        Game.Spawn(7);
        Game.Spawn(13);
        Game.Do("call GameController SpawnCreatureAtRandomPos 31 -1 culture");
        Game.Do("call GameController SpawnCreatureAtRandomPos 32 -1 war");
        Game.CloseWindows();
        Game.Data.worldData[1].creaturesArray[5].level = 0;
        Game.Data.worldData[1].creaturesNum++;
        float cps = Game.Data.coinsPS;
        var world0 = Game.Creatures().Select(c => c.creatureLevel).OrderBy(l => l).ToList();

        ComeBack(TimeSpan.Zero);
        Assert.Equal(world0, Game.Creatures().Select(c => c.creatureLevel).OrderBy(l => l));
        Assert.Equal(7, Assert.Single(Game.Creatures(1)).creatureLevel);
        Assert.Equal(1, Game.Data.worldData[1].creaturesNum);
        Assert.Equal(13, Assert.Single(Game.Creatures(2)).creatureLevel);
        Assert.Equal(31, Game.Controller.creaturesArrayCulture[5, 0].GetComponent<CreatureMover>().creatureLevel);
        Assert.Equal(32, Game.Controller.creaturesArrayWar[5, 0].GetComponent<CreatureMover>().creatureLevel);
        Assert.Equal(cps, Game.Data.coinsPS, 2);
        Assert.Equal(TutorialStep.beforeClickShop, Game.Data.tutorialStep);
        Assert.Empty(Game.Errors);
    }
}
