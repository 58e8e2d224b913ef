/*
 * Tests what a world reset through settings keeps and restarts. The helper builds a game that
 * views world 1, with golden DNA, gems, vault gems, purchase level, upgrades and a daily streak
 * set, then drives the reset through the settings windows. The first test checks the values right
 * after the reset, the income bonus of the now active golden DNA, and a restart. The second test
 * checks that the reset button needs golden DNA, and that the kept values survive a quit and
 * reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResetTests
{
    // A game viewing world 1 (a level 7 creature) with 5 golden DNA, then the reset through settings.
    static void PlayToWorld1AndReset(bool withGoldenDna = true)
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call GameController DebugSpawn 7");
        Game.Do("call UINewEvo CloseWindow");
        Game.Do("call UINewEra CloseWindow");
        Game.Run(1f);
        // The camera at y 30 shows world 1; after the reset the first test expects it back at y 0.
        Assert.Equal(30f, Camera.main.transform.position.y);
        // With false there is no golden DNA when the reset window opens, the case the second test
        // checks.
        Game.Data.goldDNA = withGoldenDna ? 5 : 0;
        // The first test expects all of these to survive the reset except eggSpawn, which it
        // expects back at 0.
        Game.Data.gems = 40;
        Game.Data.dnaBankValue = 12;
        Game.Data.purchaseLevel = 3;
        Game.Data.upgradesData.upgradeDNABonus = 2;
        Game.Data.upgradesData.eggSpawn = 3;
        Game.Data.dailyReward.rewardsInRow = 4;
        // Same chain of windows a player uses: settings, the reset window, its confirmation, then
        // the reset.
        Game.Do("call UISettings Show");
        Game.Do("call UISettings ShowResetWorldWindow");
        Game.Do("call UIResetWorld ShowConfirmation");
        Game.Do("call UIResetWorld OnWorldReset");
    }

    [Fact]
    public void ResetActivatesGoldenDnaKeepsGemsVaultPurchaseLevelEpicUpgradesAndStreakAndRestartsTheRest()
    {
        PlayToWorld1AndReset();
        Assert.Equal(5, Game.Data.goldDNAActive);
        Assert.Equal(0, Game.Data.goldDNA);
        Assert.Equal(1, Game.Data.worldResets);
        Assert.Equal(40, Game.Data.gems);
        Assert.Equal(12f, Game.Data.dnaBankValue);
        Assert.Equal(3, Game.Data.purchaseLevel);
        Assert.Equal(2, Game.Data.upgradesData.upgradeDNABonus);
        Assert.Equal(4, Game.Data.dailyReward.rewardsInRow);

        // Everything else restarts: no coins, no worlds unlocked, no creatures in world 1 and a
        // single egg in world 0.
        Assert.Equal(0f, Game.Data.coins);
        Assert.Equal(0, Game.Data.upgradesData.eggSpawn);
        Assert.Equal(0, Game.Data.worldUnlocked);
        Assert.Equal(0, Game.Data.evoMaxLevel);
        Assert.Empty(Game.Creatures(1));
        var egg = Assert.Single(Game.Creatures(0));
        Assert.Equal(0, egg.creatureLevel);
        Assert.Equal("0/sec", Game.Ui.coinsPSValueText.text);
        Game.Run(1f);
        Assert.Equal(0f, Camera.main.transform.position.y);
        Assert.False(Game.Controller._tutorial.gameObject.activeSelf && Game.Ui.tutorialTextObject.activeSelf);

        // The active DNA adds 5 x (5 + 2) = 35% to the income.
        Game.Tap(egg.gameObject);
        var creature = Assert.Single(Game.Creatures(0), c => c.creatureLevel > 0);
        Assert.Equal(creature.coinsPS * 1.35f, Game.Data.coinsPS, 3);

        // Back at level 1 after a restart, the upper panel and spawn timer still wait for level 2.
        Game.Do("quit");
        // Quit, Start and Play reload the saved state, so these checks see only what persisted.
        Game.Start();
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(0.5f);
        Assert.False(Game.Ui.upperPanel.activeSelf);
        Assert.False(Game.Ui.spawnTimerImg.transform.parent.gameObject.activeSelf);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ResetNeedsGoldenDnaAndWhatItKeepsSurvivesARestart()
    {
        PlayToWorld1AndReset(false);
        // With no golden DNA the reset button stays disabled.
        Assert.False(Game.Ui.uiResetWorld.resetButton.interactable);
        Game.Do("call UIResetWorld Hide");

        Game.Data.goldDNA = 5;
        Game.Do("call UISettings Show");
        Game.Do("call UISettings ShowResetWorldWindow");
        Assert.True(Game.Ui.uiResetWorld.resetButton.interactable);
        Assert.Equal("5", Game.Ui.uiResetWorld.goldDNAText.text);
        // This time the reset is called without the confirmation window.
        Game.Do("call UIResetWorld OnWorldReset");
        Assert.Equal(0, Game.Controller.isGui);
        // Every world upgrade keeps its step of 30% a purchase.
        var u = Game.Data.upgradesData;
        Assert.All(new[] { u.upgradeWorld1Step, u.upgradeWorld2Step, u.upgradeWorld3Step, u.upgradeWorld4Step, u.upgradeWorld5Step, u.upgradeWorld6Step, u.upgradeWorld7Step }, s => Assert.Equal(30, s));

        Game.Do("quit");
        Game.Start();
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(1f);
        Assert.Equal(5, Game.Data.goldDNAActive);
        Assert.Equal(TutorialStep.disable, Game.Data.tutorialStep);
        Assert.Equal(40, Game.Data.gems);
        Assert.Equal(0, Game.Data.worldUnlocked);
        Assert.Empty(Game.Creatures(1));
        Assert.Equal(0, Assert.Single(Game.Creatures(0)).creatureLevel);
        Assert.Empty(Game.Errors);
    }
}
