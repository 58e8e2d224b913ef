using System.Linq;
using UnityEngine;
using Xunit;

public class IncomeTests
{
    // Job 5: a tap pays the creature's income times 10 (x10 chance certain here) and the tap
    // power; the clicks quest counts; taps fill the combo meter until it pays a coin explosion.
    [Fact]
    public void TappingACreaturePaysCoinsAndFillsTheComboMeter()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Data.questData.currentQuest = 3;
        Assert.Equal(TaskType.clicks, QuestManager.instance.GetCurrentQuestData().taskType);
        Game.Data.upgradesData.upgradex10chance = 95;
        Game.Data.upgradesData.tapPower = 10;
        var creature = Game.Creatures().Single(c => c.creatureLevel == 2);
        float coins = Game.Data.coins;

        Game.Tap(creature.gameObject);
        Assert.Equal(coins + 1.25f * 10 * 2, Game.Data.coins, 3);
        Assert.Equal(1, Game.Data.questData.evosClicked);
        var combo = Game.Ui.uiCombo;
        Assert.True(combo.comboEvosTapped > 0.5f);
        Assert.False(combo.isOnCooldown);

        for (int i = 0; i < 14 && !combo.isOnCooldown; i++)
        {
            Game.Tap(creature.gameObject);
        }
        Assert.True(combo.isOnCooldown);
        Assert.True(combo.comboComplete.activeSelf);
        // 15 x the income of the one creature in world 0 (10 taps + 5 for world 1).
        Assert.Equal("+ 18", combo.comboValueText.text);
        Game.Run(10f);
        Assert.False(combo.isOnCooldown);
        Assert.False(combo.comboPanel.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // Job 6: creatures earn every 3 s (double in the x2 boost, every 0.2 s in a coin boost); the
    // HUD shows the coins and the income per second.
    [Fact]
    public void CreaturesEarnEveryThreeSecondsDoubledInTheX2Boost()
    {
        Game.New();
        Game.PlayTutorialMerge();
        var creature = Game.Creatures().Single(c => c.creatureLevel == 2);
        Assert.Equal(1.25f, Game.Data.coinsPS);
        Assert.Equal("1.2/sec", Game.Ui.coinsPSValueText.text);
        float coins = Game.Data.coins;
        Game.Run(2.9f);
        float earned = Game.Data.coins - coins;
        Assert.True(earned == 0f || earned == 3.75f, earned.ToString());
        Game.Run(6f);
        Assert.Equal(earned + 7.5f, Game.Data.coins - coins, 3);
        Assert.Equal(Evolution.Utils.RoundNumber(Game.Data.coins), Game.Ui.coinsValueText.text);

        Game.Data.boostX2Cooldown = 100f;
        Game.Ui.RefreshCoinsPSValue();
        Assert.Equal("2.5/sec", Game.Ui.coinsPSValueText.text);
        coins = Game.Data.coins;
        Game.Run(6f);
        Assert.Equal(15f, Game.Data.coins - coins, 3);

        creature.coinBoostStartTime = Time.time;
        coins = Game.Data.coins;
        Game.Run(1f);
        Assert.Equal(2.5f, Game.Data.coins - coins, 1);
        Assert.Empty(Game.Errors);
    }

    // Job 7: no egg before the tutorial's merge; after it an egg each 10 - 0.5 x eggSpawn s; a full
    // world 0 shows the full text and the new-world icon.
    [Fact]
    public void EggsSpawnOnTheirTimerUntilWorld0IsFull()
    {
        Game.New();
        Game.Tap(Game.Creatures()[0].gameObject);
        Game.Do("call UINewEvo CloseWindow");
        Game.Run(1f);
        Game.Tap(Game.Creatures().First(c => c.creatureLevel == 0).gameObject);
        Game.Run(15f);
        Assert.Equal(2, Game.Creatures().Count);

        Game.Data.upgradesData.eggSpawn = 4;
        var pair = Game.Creatures();
        Game.Drag(pair[1].gameObject, pair[0].gameObject);
        Game.Do("call UINewEvo CloseWindow");
        int count = Game.Data.worldData[0].creaturesNum;
        Assert.Equal(3, count);
        Game.Run(7.9f);
        Assert.Equal(count, Game.Creatures().Count);
        Game.Run(0.2f);
        Assert.Equal(count + 1, Game.Creatures().Count);
        Assert.Equal(0, Game.Creatures().Last().creatureLevel);
        Assert.False(Game.Ui.fullText.activeSelf);

        while (Game.Creatures().Count < 15)
        {
            Game.Spawn(1);
        }
        Game.Run(8f);
        Assert.Equal(16, Game.Creatures().Count);
        Assert.Equal(16, Game.Data.worldData[0].creaturesNum);
        Assert.True(Game.Ui.fullText.activeSelf);
        Assert.True(Game.Ui.uiWorldSelector.icoNewWorld[0].activeSelf);
        Game.Run(10f);
        Assert.Equal(16, Game.Creatures().Count);
        Assert.Empty(Game.Errors);
    }
}
