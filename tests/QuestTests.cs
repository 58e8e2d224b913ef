using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
    // A game past the tutorial's merge on the given quest (0-based), its progress checked.
    static void OnQuest(int quest)
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Run(1f);
        Game.Data.questData.currentQuest = quest;
        QuestManager.instance.Init();
    }

    static UIMessageQuest Window => Game.Ui.uiMessageQuest;

    // Job 14: hatching two eggs completes the first quest; its reward button pays 100 coins and
    // the window moves on to the second quest.
    [Fact]
    public void FirstQuestHatchTwoEggsPaysCoinsAndMovesOn()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Assert.True(Game.Ui.questButton.activeSelf);
        foreach (var egg in Game.Creatures().Where(c => c.creatureLevel == 0).Take(2).ToList())
        {
            Game.Tap(egg.gameObject);
        }
        Assert.True(Game.Data.questData.isQuestComplete);
        Game.Do("call UIIngame ShowQuestWindow");
        Assert.Equal("2/2", Window.progressText.text);
        Assert.True(Window.rewardButton.activeSelf);
        Assert.False(Window.okButton.activeSelf);
        float coins = Game.Data.coins;

        Game.Do("call UIMessageQuest OnGetRewardPressed");
        Assert.InRange(Game.Data.coins - coins, 100f, 105f);
        Assert.Equal(1, Game.Data.questData.currentQuest);
        Assert.False(Game.Data.questData.isQuestComplete);
        Assert.Equal("Merge creatures 5 times", Window.infoText.text);
        Assert.Equal("0/5", Window.progressText.text);
        Assert.True(Window.okButton.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // Progress: taps count for the taps quest only, merges count always, eggs only on the eggs
    // quest; the era quest counts the worlds reached.
    [Fact]
    public void QuestProgressCountsTheActionsOfItsType()
    {
        OnQuest(3);
        var one = Game.Spawn(1);
        Game.Tap(one.gameObject);
        Game.Tap(Game.Creatures().First(c => c.creatureLevel == 0).gameObject);
        Assert.Equal(1, Game.Data.questData.evosClicked);
        Assert.Equal(0, Game.Data.questData.eggsClicked);
        Assert.Equal(1f, QuestManager.instance.GetProgressValue());
        int merged = Game.Data.questData.evosMerged;
        var pair = Game.Creatures().Where(c => c.creatureLevel == 1).ToList();
        Game.Drag(pair[1].gameObject, pair[0].gameObject);
        Assert.Equal(merged + 1, Game.Data.questData.evosMerged);

        Game.Data.questData.evosClicked = 24;
        Game.Tap(Game.Creatures().First(c => c.creatureLevel == 2).gameObject);
        Assert.True(Game.Data.questData.isQuestComplete);
        Assert.True(Game.Ui.icoNewQuest.activeSelf);

        Game.Data.questData.isQuestComplete = false;
        Game.Data.questData.currentQuest = 5;
        Game.Data.worldUnlocked = 1;
        QuestManager.instance.Init();
        Assert.True(Game.Data.questData.isQuestComplete);
        Assert.Empty(Game.Errors);
    }

    // Rewards: gems fly in one by one, vault gems fill the vault, a creature of the best level is
    // spawned (and without room the quest stays to claim); after the last quest the button hides.
    [Fact]
    public void QuestRewardsGemsVaultCreatureAndTheEnd()
    {
        OnQuest(5);
        Game.Data.worldUnlocked = 1;
        QuestManager.instance.Init();
        int gems = Game.Data.GemsTotal;
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGetRewardPressed");
        Game.Run(2.5f);
        Assert.Equal(gems + 5, Game.Data.GemsTotal);

        Game.Data.questData.currentQuest = 26;
        Game.Data.questData.eggsClicked = 100;
        QuestManager.instance.Init();
        Game.CloseWindows();
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGetRewardPressed");
        Assert.Equal(500f, Game.Data.dnaBankValue);
        Assert.Equal("500", Game.Ui.dnaBankPanel.gemsQuantityText.text);

        Game.Data.questData.currentQuest = 19;
        Game.Data.questData.eggsClicked = 50;
        QuestManager.instance.Init();
        while (Game.Data.worldData[0].creaturesNum < Game.Data.maxCreaturesNum)
        {
            Game.Do("call GameController DebugSpawn 1");
        }
        Game.CloseWindows();
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGetRewardPressed");
        Assert.False(Window.IsActive());
        Assert.True(Game.Ui.uiMessageNoRoom.IsActive());
        Assert.Equal(19, Game.Data.questData.currentQuest);
        Game.CloseWindows();
        var ones = Game.Creatures().Where(c => c.creatureLevel == 1).ToList();
        Game.Drag(ones[1].gameObject, ones[0].gameObject);
        int twos = Game.Creatures().Count(c => c.creatureLevel == 2);
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGetRewardPressed");
        Assert.Equal(20, Game.Data.questData.currentQuest);
        Assert.Equal(twos + 1, Game.Creatures().Count(c => c.creatureLevel == 2));

        Game.Data.questData.currentQuest = QuestManager.instance.questData.Count - 1;
        Game.Data.questData.eggsClicked = 1000;
        QuestManager.instance.Init();
        Game.CloseWindows();
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGetRewardPressed");
        Assert.False(Game.Ui.questButton.activeSelf);
        Assert.False(Window.IsActive());
        Assert.Empty(Game.Errors);
    }

    // Go-to opens the place of the quest's task: the shop, the upgrades, the boosts, the world.
    [Fact]
    public void GoToOpensTheShopUpgradesBoostsOrWorld()
    {
        OnQuest(2);
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGotoPressed");
        Assert.False(Window.IsActive());
        Assert.True(Game.Ui.uiBuyEvo.IsActive());
        Game.CloseWindows();

        foreach (var (quest, window) in new (int, UIBaseWindow)[] { (6, Game.Ui.uiUpgrade), (7, Game.Ui.uiBoosts), (9, Game.Ui.uiUpgrade) })
        {
            Game.Data.questData.currentQuest = quest;
            Game.Do("call UIIngame ShowQuestWindow");
            Game.Do("call UIMessageQuest OnGotoPressed");
            Assert.True(window.IsActive());
            Game.CloseWindows();
        }

        Game.Data.worldUnlocked = 1;
        Game.Data.questData.currentQuest = 12;
        Game.Do("call UIIngame ShowQuestWindow");
        Game.Do("call UIMessageQuest OnGotoPressed");
        Game.Run(1f);
        Assert.Equal(30f, UnityEngine.Camera.main.transform.position.y, 1);
        Assert.Empty(Game.Errors);
    }

    static UITask Task => Game.Find<UITask>();

    // Job 15: the first task (none yet) is done at the first tap; its reward starts "tap
    // creatures", which the taps count in the same session: the HUD bar fills, the reward button
    // shows and pays coins, and the next task in turn starts.
    [Fact]
    public void TaskIsCountedAsPlayedAndPaysItsReward()
    {
        Game.Reach(5);
        var creature = Game.Creatures().Single(c => c.creatureLevel == 5).gameObject;
        Game.Tap(creature);
        Assert.True(Task.rewardButton.gameObject.activeSelf);
        Game.Do("call UITask OnClick");
        Assert.True(Task.taskInfoPanel.activeSelf);

        Game.Do("call UITask GetReward");
        Assert.Equal(1, Game.Data.taskData.currentTask);
        Assert.False(Task.rewardButton.gameObject.activeSelf);
        Assert.Equal("Tap creatures 50 times", Task.descriptionText.text);
        Assert.True(Task.rewardCoinsImage.activeSelf);
        float reward = Game.Data.taskData.taskReward;
        Assert.Equal(Game.Data.coinsPS * 100, reward, 1);

        for (int i = 0; i < 49; i++)
        {
            Game.Tap(creature);
        }
        Assert.Equal("49/50", Task.progressText.text);
        Assert.False(Task.rewardButton.gameObject.activeSelf);
        Game.Tap(creature);
        Assert.Equal(1f, Task.progressImage.fillAmount);
        Assert.True(Task.rewardButton.gameObject.activeSelf);
        float coins = Game.Data.coins;
        Game.Do("call UITask GetReward");
        Assert.InRange(Game.Data.coins - coins, reward, reward + 20);
        Assert.Equal(2, Game.Data.taskData.currentTask);
        Assert.True(Task.rewardGemsImage.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // Task 6 counts only merges of two creatures of its level (four below the best), by drag;
    // the tenth completes it and pays its gems.
    [Fact]
    public void FuseTaskCountsMergesOfItsLevelOnly()
    {
        Game.Reach(16);
        for (int i = 0; i < 6; i++)
        {
            Game.Do("call UITask GetReward");
        }
        Assert.Equal("Merge " + Evolution.Localizator.GetLoc("creature_12") + " 10 times", Task.descriptionText.text);
        int merged = Game.Data.questData.evosMerged;
        for (int i = 0; i <= 10; i++)
        {
            var a = Game.Spawn(i == 0 ? 11 : 12);
            var b = Game.Spawn(i == 0 ? 11 : 12);
            Game.CloseWindows();
            Game.Drag(b.gameObject, a.gameObject);
            Assert.Equal(i + "/10", Task.progressText.text);
        }
        Assert.Equal(merged + 11, Game.Data.questData.evosMerged);
        Assert.True(Task.rewardButton.gameObject.activeSelf);
        int gems = Game.Data.GemsTotal;
        Game.Do("call UITask GetReward");
        Assert.Equal(gems + 4, Game.Data.GemsTotal);
        Assert.Empty(Game.Errors);
    }

    // Tasks 1 to 6 come in turn and wrap to 1, coins and gems alternating with their targets and
    // rewards; spending coins in the shop counts for task 4; none starts before level 3.
    [Fact]
    public void TasksRotateOneToSixWithTheirRewards()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call UITask GetReward");
        Assert.Equal(6, Game.Data.taskData.currentTask);
        Game.Spawn(10);
        Game.CloseWindows();
        float cps = Game.Data.coinsPS;
        var expected = new (bool gem, float reward, string text)[]
        {
            (false, cps * 100, "Tap creatures 100 times"), (true, 2, "Reach " + Evolution.Utils.RoundNumber(Mathf.Floor(cps * 1.5f)) + " coins per second"),
            (false, cps * 100, "Merge creatures 50 times"), (true, 1, "Spend " + Evolution.Utils.RoundNumber(cps * 500) + " coins"),
            (false, cps * 50, "Hatch 30 eggs"), (true, 2, "Merge Fish 10 times"),
        };
        int[] gemsPaid = { 0, 0, 2, 0, 1, 0, 2 };
        for (int i = 0; i < 7; i++)
        {
            int gems = Game.Data.GemsTotal;
            Game.Do("call UITask GetReward");
            var e = expected[i % 6];
            Assert.Equal(i % 6 + 1, Game.Data.taskData.currentTask);
            Assert.Equal(e.gem, Game.Data.taskData.isRewardGem);
            Assert.Equal(e.gem, Task.rewardGemsImage.activeSelf);
            Assert.Equal(e.reward, Game.Data.taskData.taskReward, 1);
            Assert.Equal(e.text, Task.descriptionText.text);
            Assert.Equal(gemsPaid[i], Game.Data.GemsTotal - gems);
        }

        for (int i = 0; i < 3; i++)
        {
            Game.Do("call UITask GetReward");
        }
        Game.Data.coins = 1000;
        Game.Do("call UIIngame ShowEvoShop");
        Game.Do("call UIBuyEvoWidget#1 OnBuyPressed");
        Assert.Equal(100f, Game.Data.taskData.coinsSpent);
        Assert.Empty(Game.Errors);
    }
}
