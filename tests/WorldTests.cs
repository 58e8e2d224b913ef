/*
 * Checks world navigation and where creatures of each level are placed, by driving the game
 * through the Game harness. The first test unlocks worlds by spawning high-level creatures, then
 * moves the camera with SwitchWorld, swipes and the spawn button, each followed by Game.Run so the
 * move can finish, and from world 5 slides the branched worlds with the branch switcher. The
 * second spawns chosen levels and checks each creature's height and data slot, then the culture
 * branch and the new-creature window.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Worlds are stacked vertically, 30 units apart, so the camera's y tells which world is shown.
    /// </summary>
    static float CameraY => Camera.main.transform.position.y;

    // Job 9: world buttons and swipes move between the unlocked worlds; the spawn button goes back
    // to world 0; from world 4 the branch switcher slides the branched worlds.
    [Fact]
    public void ButtonsAndSwipesMoveBetweenWorldsAndBranches()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Spawn(13);
        Game.CloseWindows();
        Assert.Equal(2, Game.Data.worldUnlocked);
        Assert.True(Game.Ui.uiWorldSelector.worldButtons[2].activeSelf);
        Assert.False(Game.Ui.uiWorldSelector.worldButtons[3].activeSelf);

        // SwitchWorld takes a zero-based index: 2 puts the camera at y 60 while currentWorld reads
        // 3.
        Game.Do("call GameController SwitchWorld 2");
        Game.Run(0.6f);
        Assert.Equal(60f, CameraY, 3);
        Assert.Equal(3, Game.Controller.currentWorld);
        Assert.True(Game.Ui.uiWorldSelector.worldSelectors[2].activeSelf);
        // Swiping -300 at the last unlocked world keeps the camera at 60; +300 moves down one
        // world to 30, while +150 is too short to move.
        Game.Do("swipe -300");
        Game.Run(0.6f);
        Assert.Equal(60f, CameraY, 3);
        Game.Do("swipe 300");
        Game.Run(0.6f);
        Assert.Equal(30f, CameraY, 3);
        Game.Do("swipe 150");
        Game.Run(0.6f);
        Assert.Equal(30f, CameraY, 3);
        // With the merger upgrade owned, the merger panel is hidden away from world 0 and shown
        // again once the spawn button returns there.
        Game.Data.upgradesData.merger = 1;
        Game.Do("swipe -300");
        Game.Run(0.6f);
        Assert.Equal(60f, CameraY, 3);
        Assert.False(Game.Ui.uiMerger.activeSelf);
        Game.Do("call UIIngame OnSpawnButtonPressed");
        Game.Run(0.6f);
        Assert.Equal(0f, CameraY, 3);
        Assert.Equal(1, Game.Controller.currentWorld);
        Assert.True(Game.Ui.uiMerger.activeSelf);

        // Level 31 unlocks world index 5, the first branched one; arriving there shows the branch
        // switcher and its tutorial message.
        Game.Spawn(31);
        Game.CloseWindows();
        Assert.Equal(5, Game.Data.worldUnlocked);
        Game.Do("call GameController SwitchWorld 5");
        Game.Run(0.6f);
        Assert.True(Game.Ui.SwitcherContainer.gameObject.activeSelf);
        Assert.True(Game.Ui.uiMessageTutorialBranch.IsActive());
        Game.CloseWindows();
        // Branch 1 is culture and slides the container to x -15, branch 2 is war at x 15; the
        // current branch's button is disabled.
        Game.Do("call UIBranchSwitcher OnSwitchButton 1");
        Game.Run(0.5f);
        Assert.Equal(BranchType.culture, Game.Data.currentBranch);
        Assert.Equal(-15f, Game.Controller.branchedWorldsContainer.transform.position.x, 3);
        Assert.False(Game.Ui.SwitcherContainer.branchButtons[1].interactable);
        Assert.True(Game.Ui.SwitcherContainer.branchButtons[0].interactable);
        Game.Do("call UIBranchSwitcher OnSwitchButton 2");
        Game.Run(0.5f);
        Assert.Equal(BranchType.war, Game.Data.currentBranch);
        Assert.Equal(15f, Game.Controller.branchedWorldsContainer.transform.position.x, 3);
        Game.Do("call GameController SwitchWorld 3");
        Game.Run(0.6f);
        Assert.False(Game.Ui.SwitcherContainer.gameObject.activeSelf);
        Assert.Empty(Game.Errors);
    }

    // Six levels a world: a creature lands in world (level - 1) / 6, at y = 30 x world; culture and
    // war only from world 5 (level 31), science below; the new-creature window's gem and era follow.
    [Fact]
    public void LevelsMapToWorldsSixToAWorld()
    {
        Game.New();
        Game.PlayTutorialMerge();
        // World = (level - 1) / 6: level 6 gives 0, 7 gives 1, 31 gives 5; the 6.01 tolerance
        // allows for spread within a world.
        foreach (var (level, world) in new[] { (6, 0), (7, 1), (12, 1), (13, 2), (30, 4), (31, 5), (42, 6) })
        {
            var c = Game.Spawn(level);
            Game.Run(1.5f);
            Assert.Equal(30f * world, c.transform.position.y, 6.01f);
            Assert.Equal(level, Game.Data.worldData[world].creaturesArray[c.creatureId].level);
        }
        // A culture request at level 30 still lands in the plain world 4, which then holds two
        // creatures; level 31 goes to the culture array.
        Game.Do("call GameController SpawnCreatureAtRandomPos 30 -1 culture");
        Assert.Equal(2, Game.Creatures(4).Count);
        Game.Do("call GameController SpawnCreatureAtRandomPos 31 -1 culture");
        var culture = Game.Controller.creaturesArrayCulture[5, 0].GetComponent<CreatureMover>();
        Game.Run(1.5f);
        Assert.Equal(15f, culture.transform.position.x, 4.01f);
        Assert.Equal(150f, culture.transform.position.y, 6.01f);
        Assert.Equal(1, Game.Data.worldDataCulture[5].creaturesNum);

        var evo = Game.Ui.uiNewEvo;
        // The gem reward grows with the world: level 6 gives 1, 7 gives 2, 13 gives 3; valTo is
        // below 1 at level 6 and reaches 1 at level 7.
        evo.SetImage(6);
        Assert.Equal("1", evo.gemRewardText.text);
        Assert.True(evo.valTo < 1f);
        evo.SetImage(7);
        Assert.Equal("2", evo.gemRewardText.text);
        Assert.Equal(1f, evo.valTo);
        evo.SetImage(13);
        Assert.Equal("3", evo.gemRewardText.text);
        // Closing the window after level 13 shows era image 2, matching world 2.
        Game.Do("call UINewEvo CloseWindow");
        Assert.True(Game.Ui.uiNewEra.eraImages[2].activeSelf);
        Assert.Empty(Game.Errors);
    }
}
