/*
 * Tests merging, hatching and the rewards tied to new levels. Creatures are set up with
 * Game.Spawn, which uses the game's debug spawn, and are merged with host drags. The tests then
 * read the per-world creature arrays, the persistent data and the UI. MergePair wraps the usual
 * sequence: spawn two, close windows, drag one onto the other, and return the one creature of the
 * next level that was not there before the drag. Several tests first fill a world to 16 creatures
 * to force the no-room paths, and fields that an action reads are always set before that action.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MergeTests
{
    // Two creatures of the level arranged, windows closed, the second dragged onto the first;
    // returns the pair's child (null when they did not merge).
    static CreatureMover MergePair(int level)
    {
        var a = Game.Spawn(level);
        var b = Game.Spawn(level);
        // Spawns can open a new-creature window, so the windows are closed before the drag.
        Game.CloseWindows();
        // This is the child's world. By Spawn's rule, level + 1 lies in world ((level + 1) - 1) /
        // 6, which is level / 6. For example, level 6 gives a level 7 child in world 1, and level
        // 5 gives a level 6 child in world 0.
        int world = level / 6;
        // The list is taken before the drag. The parents are gone after a merge, so Except leaves
        // only new creatures, and the level filter passes over any eggs that appear at the same
        // time.
        var before = Game.Creatures(world);
        Game.Drag(b.gameObject, a.gameObject);
        // FirstOrDefault returns null when no merge took place, and the callers assert against
        // that.
        return Game.Creatures(world).Except(before).FirstOrDefault(c => c.creatureLevel == level + 1);
    }

    // Job 3: tapping an egg hatches it at its place into CalcSpawnLevel's level; the eggs quest counts.
    [Fact]
    public void TappingAnEggHatchesItAndCountsForTheEggsQuest()
    {
        Game.New();
        Game.PlayTutorialMerge();
        // After the tutorial merge the current quest asks for eggs, so the hatch below counts
        // toward it.
        Assert.Equal(TaskType.eggs, QuestManager.instance.GetCurrentQuestData().taskType);
        var egg = Game.Creatures().First(c => c.creatureLevel == 0);
        // The egg's position is kept so the hatched creature can be found at the same spot.
        Vector2 at = egg.transform.position;
        int count = Game.Creatures().Count;

        Game.Tap(egg.gameObject);
        // Unity's overloaded == makes the destroyed egg compare equal to null, which shows the egg
        // object is replaced by a new one.
        Assert.True(egg == null);
        var hatched = Assert.Single(Game.Creatures(), c => c.creatureLevel > 0 && Vector2.Distance(c.transform.position, at) < 0.01f);
        Assert.Equal(1, hatched.creatureLevel);
        // The creature count and the saved world count stay the same, and the saved entry at the
        // hatched creature's id holds level 1.
        Assert.Equal(count, Game.Creatures().Count);
        Assert.Equal(count, Game.Data.worldData[0].creaturesNum);
        Assert.Equal(1, Game.Data.worldData[0].creaturesArray[hatched.creatureId].level);
        Assert.Equal(1, Game.Data.questData.eggsClicked);
        Assert.Empty(Game.Errors);
    }

    // Job 4: a drop within 2 units merges two level 1 creatures into level 2: the new-creature
    // window with its gem, the quest button and upper panel, two more eggs.
    [Fact]
    public void DroppingACreatureOnItsTwinMergesThemIntoTheNextLevel()
    {
        Game.New();
        // The tutorial is played by hand up to the merge, so the gem count can be read just before
        // the merge happens.
        Game.Tap(Game.Creatures()[0].gameObject);
        Game.Do("call UINewEvo CloseWindow");
        Game.Run(1f);
        Game.Tap(Game.Creatures().First(c => c.creatureLevel == 0).gameObject);
        Game.Run(1f);
        var pair = Game.Creatures();
        int gems = Game.Data.gems;

        Game.Drag(pair[1].gameObject, pair[0].gameObject);
        // Both parents are destroyed by the merge.
        Assert.True(pair[0] == null && pair[1] == null);
        Assert.Single(Game.Creatures(), c => c.creatureLevel == 2);
        // The merge also brings two level 0 eggs.
        Assert.Equal(2, Game.Creatures().Count(c => c.creatureLevel == 0));
        Assert.Equal(2, Game.Data.evoMaxLevel);
        Assert.True(Game.Ui.uiNewEvo.IsActive());
        Assert.Equal("1", Game.Ui.uiNewEvo.gemRewardText.text);
        Assert.True(Game.Ui.questButton.activeSelf);
        Assert.True(Game.Ui.upperPanel.activeSelf);
        Assert.False(Game.Ui.lowerPanel.activeSelf);
        Game.Do("call UINewEvo CloseWindow");
        // The gem count rises only after the window closes and two seconds have run, which is why
        // the gem check comes after both.
        Game.Run(2f);
        Assert.Equal(gems + 1, Game.Data.gems);
        Assert.Empty(Game.Errors);
    }

    // Job 4: the milestones of levels 4, 5, 6, and level 7 unlocking world 1 with its era window;
    // closing it moves the camera there.
    [Fact]
    public void MilestonesUpToLevel7UnlockPanelsAndTheNextWorld()
    {
        Game.New();
        Game.PlayTutorialMerge();
        // Each MergePair makes the next level, and the asserts after it show what that level
        // reveals: level 4 shows the lower panel, level 5 the upgrade button, and level 6 the
        // boosts button and the DNA bank.
        Assert.NotNull(MergePair(3));
        Assert.True(Game.Ui.lowerPanel.activeSelf);
        Assert.False(Game.Ui.upgradeButton.activeSelf);
        Assert.NotNull(MergePair(4));
        Assert.True(Game.Ui.upgradeButton.activeSelf);
        Assert.False(Game.Ui.boostsButton.activeSelf);
        Assert.NotNull(MergePair(5));
        Assert.True(Game.Ui.boostsButton.activeSelf);
        Assert.True(Game.Ui.dnaBankPanel.gameObject.activeSelf);
        Assert.Equal(0, Game.Data.worldUnlocked);

        // Merging two level 6 creatures gives level 7, the first creature of world 1, which
        // unlocks that world.
        var child = MergePair(6);
        Assert.NotNull(child);
        Assert.Equal(1, Game.Data.worldUnlocked);
        // The gem reward for level 7 is 2, compared with 1 for level 2.
        Assert.Equal("2", Game.Ui.uiNewEvo.gemRewardText.text);
        Assert.True(Game.Ui.uiWorldSelector.worldButtons[1].activeSelf);
        Game.Do("call UINewEvo CloseWindow");
        Assert.True(Game.Ui.uiNewEra.IsActive());
        Assert.True(Game.Ui.uiNewEra.eraImages[1].activeSelf);
        Game.Do("call UINewEra CloseWindow");
        Game.Run(1f);
        Assert.False(Game.Ui.uiNewEra.IsActive());
        // After the era window closes and a second has run, the camera sits at y 30, checked to 3
        // decimal places. The child lies within 6 units of that height.
        Assert.Equal(30f, Camera.main.transform.position.y, 3);
        Assert.Equal(30f, child.transform.position.y, 6f);
        Assert.Equal(2, Game.Controller.currentWorld);
        Assert.Empty(Game.Errors);
    }

    // Two new levels in quick succession: each flying gem pays its own level's reward, 1 for
    // level 6 and 2 for level 7.
    [Fact]
    public void EachNewLevelGemPaysItsOwnReward()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Spawn(5);
        Game.Spawn(5);
        Game.CloseWindows();
        // Reaching level 5 can start a flying gem, so three seconds are run before the gems are
        // counted.
        Game.Run(3f);
        int gems = Game.Data.gems;
        var six = MergePair(5);
        Game.Do("call UINewEvo CloseWindow");
        var twin = Game.Spawn(6);
        // The twin is dragged right away, so the gems for levels 6 and 7 are both still in flight.
        // A total of 3 (1 + 2) shows that each gem paid its own level's reward.
        Game.Drag(twin.gameObject, six.gameObject);
        Assert.Equal(7, Game.Data.evoMaxLevel);
        Game.CloseWindows();
        Game.Run(3f);
        Assert.Equal(gems + 3, Game.Data.gems);
        Assert.Empty(Game.Errors);
    }

    // Job 4: with world 1 full, merging two level 6 creatures shows the no-room message instead.
    [Fact]
    public void MergeIntoAFullNextWorldShowsNoRoom()
    {
        Game.New();
        Game.PlayTutorialMerge();
        for (int i = 0; i < 16; i++)
        {
            // Spawn(7) puts each creature in world (7 - 1) / 6 = 1, and sixteen of them fill that
            // world.
            Game.Spawn(7);
        }
        var a = Game.Spawn(6);
        var b = Game.Spawn(6);
        Game.CloseWindows();
        // Income per second is recorded to show that the refused merge leaves it unchanged.
        float cps = Game.Data.coinsPS;

        Game.Drag(b.gameObject, a.gameObject);
        Assert.True(Game.Ui.uiMessageNoRoom.IsActive());
        Assert.True(a != null && b != null);
        // Both parents survive and world 1 still holds exactly 16 creatures.
        Assert.Equal(16, Game.Creatures(1).Count);
        Assert.Equal(cps, Game.Data.coinsPS);
        Assert.Empty(Game.Errors);
    }

    // CheckFuse: no merge beyond 2 units, with another level, or at the top level (42).
    [Fact]
    public void NoMergeWhenFarApartOfAnotherLevelOrAtTheTopLevel()
    {
        Game.New();
        Game.PlayTutorialMerge();
        var a = Game.Spawn(3);
        var b = Game.Spawn(3);
        var c = Game.Spawn(4);
        // Spawn puts level 42 in world (42 - 1) / 6 = 6, which is why the count of world 6 is
        // checked below.
        var tops = new[] { Game.Spawn(42), Game.Spawn(42) };
        Game.CloseWindows();

        // Three units away is beyond merging range, so b only moves.
        Game.DragTo(b.gameObject, (Vector2)a.transform.position + new Vector2(3f, 0f));
        // c is level 4 and a is level 3, so they do not merge.
        Game.Drag(c.gameObject, a.gameObject);
        Game.Drag(tops[1].gameObject, tops[0].gameObject);
        Assert.True(a != null && b != null && c != null && tops[0] != null && tops[1] != null);
        Assert.Equal(2, Game.Creatures(6).Count);
        // No level 5 means c did not merge into anything.
        Assert.DoesNotContain(Game.Creatures(), m => m.creatureLevel == 5);

        // At 1.5 units the pair is within range, so a and b merge into level 4. Together with c,
        // that makes the two level 4 creatures counted below.
        Game.DragTo(b.gameObject, (Vector2)a.transform.position + new Vector2(1.5f, 0f));
        Assert.True(a == null && b == null);
        Assert.Equal(2, Game.Creatures().Count(m => m.creatureLevel == 4));
        Assert.Empty(Game.Errors);
    }

    // CheckFuse's room check from world 4 looks at world 5 of the current branch; a merge with room
    // lands there.
    [Fact]
    public void MergeOutOfWorld4ChecksTheCurrentBranchOfWorld5()
    {
        Game.New();
        Game.PlayTutorialMerge();
        for (int i = 0; i < 16; i++)
        {
            // Each call adds a level 31 creature, and the data check shows sixteen of them in
            // culture world 5.
            Game.Do("call GameController SpawnCreatureAtRandomPos 31 -1 culture");
        }
        Assert.Equal(16, Game.Data.worldDataCulture[5].creaturesNum);
        // With switch 1 selected, the level 30 pair in world (30 - 1) / 6 = 4 is refused, matching
        // the full culture world 5.
        Game.Do("call UIBranchSwitcher OnSwitchButton 1");
        var a = Game.Spawn(30);
        var b = Game.Spawn(30);
        Game.CloseWindows();

        Game.Drag(b.gameObject, a.gameObject);
        Assert.True(Game.Ui.uiMessageNoRoom.IsActive());
        Assert.True(a != null && b != null);

        Game.CloseWindows();
        Game.Do("call UIBranchSwitcher OnSwitchButton 0");
        // After switching to 0 the same pair merges. Its level 31 child is the only creature in
        // world 5 as read by Creatures, while the culture world keeps 16.
        Game.Drag(b.gameObject, a.gameObject);
        Assert.True(a == null && b == null);
        Assert.Equal(31, Assert.Single(Game.Creatures(5)).creatureLevel);
        Assert.Equal(16, Game.Data.worldDataCulture[5].creaturesNum);
        Assert.Empty(Game.Errors);
    }

    // The merger's auto-merge (CheckFuseNoDistance) keeps a pair whose next world is full and
    // merges the rest.
    [Fact]
    public void MergerKeepsAPairWhoseNextWorldIsFull()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Spawn(3);
        Game.Spawn(3);
        for (int i = 0; i < 16; i++)
        {
            Game.Spawn(13);
        }
        // The two level 12 creatures are in world 1. Their child would go to world 2, which the
        // sixteen level 13 creatures have filled, so the merger should keep this pair.
        Game.Spawn(12);
        Game.Spawn(12);
        Game.CloseWindows();
        // The merger upgrade level is set to 1 before the press.
        Game.Data.upgradesData.merger = 1;

        Game.Do("call GameController OnMergerPressed");
        Game.Run(3f);
        Assert.Equal(2, Game.Creatures(1).Count(m => m.creatureLevel == 12));
        Assert.Equal(16, Game.Creatures(2).Count);
        Assert.Equal(16, Game.Data.worldData[2].creaturesNum);
        Assert.DoesNotContain(Game.Creatures(), m => m.creatureLevel == 0);
        Assert.DoesNotContain(Game.Creatures(), m => m.creatureLevel == 3);
        // The cooldown must be 600 give or take 10. Leaving no level 0 or level 3 creatures shows
        // the rest were merged.
        Assert.Equal(600f, Game.Data.mergerCooldown, 10f);
        Assert.Empty(Game.Errors);
    }

    // Job 22: merging into the top level (42) grants golden DNA; the first one tops up to 5.
    [Fact]
    public void MergingIntoTheTopLevelGrantsGoldenDna()
    {
        Game.New();
        Game.PlayTutorialMerge();
        var a = Game.Spawn(41);
        var b = Game.Spawn(41);
        Game.CloseWindows();
        // Reaching level 41 is given two seconds to settle, so the golden DNA check starts from 0.
        Game.Run(2f);
        Assert.Equal(0, Game.Data.goldDNA);

        Game.Drag(b.gameObject, a.gameObject);
        // The level 42 child lands in world (42 - 1) / 6 = 6.
        Assert.Single(Game.Creatures(6), c => c.creatureLevel == 42);
        Game.Run(2f);
        // The first golden DNA tops the count up to 5.
        Assert.Equal(5, Game.Data.goldDNA);
        Assert.True(Game.Ui.uiSettings.goldDNANewIco.activeSelf);
        Assert.False(Game.Ui.fx_GetGoldDNA.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // Golden DNA drops above level 18 only, by chance (+1% per DNA-drop level, certain here); no top
    // up once DNA is active.
    [Fact]
    public void GoldenDnaDropsAboveLevel18ByChance()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Data.upgradesData.upgradeDNADrop = 100;
        Game.Spawn(18);
        Game.Run(2f);
        // Reaching level 18 gives no DNA; level 19 gives the first one, topped up to 5; level 20
        // adds one more, making 6.
        Assert.Equal(0, Game.Data.goldDNA);
        Game.Spawn(19);
        Game.Run(2f);
        Assert.Equal(5, Game.Data.goldDNA);
        Game.Spawn(20);
        Game.Run(2f);
        Assert.Equal(6, Game.Data.goldDNA);

        Game.Data.goldDNA = 0;
        // With DNA reset to 0 and goldDNAActive set to 1, reaching level 21 adds just 1 and there
        // is no top-up.
        Game.Data.goldDNAActive = 1;
        Game.Spawn(21);
        Game.Run(2f);
        Assert.Equal(1, Game.Data.goldDNA);
        Assert.Empty(Game.Errors);
    }

    // CalcSpawnLevel: level 1 without egg quality; up to quality + 1, capped at the best level + 1,
    // and at 6 while world 1 is full.
    [Fact]
    public void HatchLevelFollowsEggQualityCappedByBestLevelAndRoom()
    {
        Game.New();
        Game.PlayTutorialMerge();
        // Hatch resets evoMaxLevel before every tap, so each hatch sees the given best level. It
        // taps an existing egg or spawns one; Spawn(0) uses world 0 because (0 - 1) / 6 truncates
        // to 0.
        int[] Hatch(int n, int best)
        {
            var levels = new int[n];
            for (int i = 0; i < n; i++)
            {
                Game.Data.evoMaxLevel = best;
                var egg = Game.Creatures().FirstOrDefault(c => c.creatureLevel == 0) ?? Game.Spawn(0);
                // Worlds 0 and 1 are both searched, because a hatched creature may land in either
                // of them.
                var before = Game.Creatures().Concat(Game.Creatures(1)).ToList();
                Game.Tap(egg.gameObject);
                // The single new creature above level 0 is the hatch; eggs spawned meanwhile are
                // level 0 and are filtered out.
                levels[i] = Game.Creatures().Concat(Game.Creatures(1)).Except(before).Single(c => c.creatureLevel > 0).creatureLevel;
                Game.CloseWindows();
            }
            return levels;
        }
        // With no egg quality every hatch is level 1.
        Assert.All(Hatch(3, 2), l => Assert.Equal(1, l));
        Game.Data.upgradesData.eggQuality = 10;
        // Quality 10 would allow level 11, but a best level of 2 caps hatches at 3, and at least
        // one of four hatches must reach that cap.
        var capped = Hatch(4, 2);
        Assert.All(capped, l => Assert.InRange(l, 1, 3));
        Assert.Contains(3, capped);

        for (int i = 0; i < 16; i++)
        {
            Game.Spawn(7);
        }
        Game.CloseWindows();
        Game.Data.upgradesData.eggQuality = 40;
        // Quality 40 and a best level of 20 would allow level 21, but with world 1 filled by
        // sixteen level 7 creatures the cap is 6.
        var full = Hatch(3, 20);
        Assert.All(full, l => Assert.InRange(l, 1, 6));
        Assert.Contains(6, full);
        Assert.Empty(Game.Errors);
    }
}
