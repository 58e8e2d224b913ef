/*
 * Checks the launch path and the state of a new game. Each test builds a game on a fresh folder
 * through Game.New, then reads the loader, the tutorial and HUD objects and the save folder. The
 * first test quits and then restarts the host on the same folder with Game.Start, so the second
 * launch reads what the first one wrote. That order of New, quit and Start is what makes the
 * second launch a returning one. The tutorial test walks its steps in order, because each
 * assertion depends on the step the action before it left behind.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    // Job 1: the first launch enters SceneMain by itself; a later one shows progress and version
    // and waits for Play.
    [Fact]
    public void FirstLaunchEntersByItselfLaterLaunchWaitsForPlay()
    {
        // No Play press happens before the check below, so a non-null controller right after New
        // shows that the first launch reached the main scene without one.
        Game.New();
        Assert.True(GameController.instance != null);
        Game.PlayTutorialMerge();
        // This coin value is checked again after the restart, which shows that the quit saved the
        // state and the relaunch loaded it.
        Game.Data.coins = 123f;
        Game.Do("quit");

        // Start reuses Game.Folder and clears the log, so the saved state from the first session
        // is still there.
        Game.Start();
        // After three seconds the loader shows full progress, yet the controller stays null
        // because this launch waits for Play.
        Game.Run(3f);
        var loader = Game.Find<GameLoader>();
        Assert.Equal("Loading: 100%", loader.progressText.text);
        Assert.Equal(1f, loader.progressImage.fillAmount);
        Assert.Equal("Version 1.0.0", loader.versionText.text);
        Assert.True(loader.uiPlayButtons.activeSelf);
        Assert.True(GameController.instance == null);

        // On a returning launch, the Play press sent through the host's call command is what
        // creates the controller.
        Game.Do("call GameLoader OnPlayPressed");
        Game.Run(1f);
        Assert.True(GameController.instance != null);
        Assert.Equal(123f, Game.Data.coins);
        // The level 2 creature from the tutorial merge comes back from the save.
        Assert.Single(Game.Creatures(), c => c.creatureLevel == 2);
        Assert.Empty(Game.Errors);
    }

    // Job 2: a new game: one egg in world 0 (the second comes with the first tap), the tutorial's
    // text and hand, the HUD parts hidden until their milestone, no coins, no save yet.
    [Fact]
    public void NewGameHasOneEggTheTutorialAndAHiddenHud()
    {
        Game.New();
        Assert.Equal(0f, Game.Data.coins);
        // Assert.Single fails unless exactly one creature exists, and it returns that creature for
        // the level check.
        var egg = Assert.Single(Game.Creatures());
        Assert.Equal(0, egg.creatureLevel);
        Assert.Equal(TutorialStep.clickEgg, Game.Data.tutorialStep);
        Assert.True(Game.Ui.tutorialTextObject.activeInHierarchy);
        Assert.Equal("Tap the egg to hatch it!", Game.Ui.tutorialText.text);
        Assert.True(Game.Controller._tutorial.tutorialHand.activeInHierarchy);
        // activeSelf reads each part's own flag, so a part hidden only through an inactive parent
        // would still fail this check.
        foreach (var part in new[] { Game.Ui.upperPanel, Game.Ui.questButton, Game.Ui.lowerPanel, Game.Ui.upgradeButton, Game.Ui.boostsButton, Game.Ui.dnaBankPanel.gameObject, Game.Ui.uiMerger })
        {
            Assert.False(part.activeSelf, part.name);
        }
        // After its first second a new game has written no state.json.
        Assert.False(File.Exists(Path.Combine(Game.Folder, "state.json")));
        Assert.Empty(Game.Errors);
    }

    // Job 33: the tutorial's steps with their texts and hand, from the first egg to the shop.
    [Fact]
    public void TutorialLeadsFromTheFirstEggToTheShop()
    {
        Game.New();
        var ui = Game.Ui;
        var hand = Game.Controller._tutorial.tutorialHand;
        var egg = Game.Creatures()[0];
        Game.Run(1.5f);
        // The casts to Vector2 drop z, so only x and y of the hand are compared with the egg's
        // target position plus the offset (0.3, -0.4).
        Assert.Equal((Vector2)egg.targetPosition + new Vector2(0.3f, -0.4f), (Vector2)hand.transform.position);

        Game.Tap(egg.gameObject);
        // The first hatch opens the new-creature window, and it is closed so the tutorial can move
        // on.
        Game.Do("call UINewEvo CloseWindow");
        Game.Run(1f);
        Assert.Equal(TutorialStep.clickSecondEgg, Game.Data.tutorialStep);
        Assert.Equal("Now hatch the second egg!", ui.tutorialText.text);
        var second = Game.Creatures().Single(c => c.creatureLevel == 0);
        // A further second lets the hand move over to the second egg before its position is
        // checked.
        Game.Run(1f);
        Assert.Equal((Vector2)second.targetPosition + new Vector2(0.3f, -0.4f), (Vector2)hand.transform.position);

        Game.Tap(second.gameObject);
        Assert.Equal(TutorialStep.mergeCreature, Game.Data.tutorialStep);
        Assert.Equal("Drag one creature onto the other to merge them!", ui.tutorialText.text);
        var pair = Game.Creatures();
        // Dragging the second creature onto the first is the tutorial merge, and it hides both the
        // text and the hand.
        Game.Drag(pair[1].gameObject, pair[0].gameObject);
        Assert.Equal(TutorialStep.beforeClickShop, Game.Data.tutorialStep);
        Assert.False(ui.tutorialTextObject.activeSelf);
        Assert.False(hand.activeSelf);
        Game.Do("call UINewEvo CloseWindow");

        var three = Game.Spawn(3);
        Game.Drag(Game.Spawn(3).gameObject, three.gameObject);
        Game.CloseWindows();
        var four = Game.Spawn(4);
        Game.Drag(Game.Spawn(4).gameObject, four.gameObject);
        // After the merges to levels 4 and 5 the step stays at beforeClickShop while windows are
        // still open; it only becomes clickShop once they are closed below.
        Assert.Equal(TutorialStep.beforeClickShop, Game.Data.tutorialStep);
        Game.Do("call UINewEvo CloseWindow");
        Game.CloseWindows();
        Assert.Equal(TutorialStep.clickShop, Game.Data.tutorialStep);
        Assert.Equal("Open the shop to buy creatures!", ui.tutorialText.text);
        Assert.True(ui.tutorialTextObject.activeSelf);
        Assert.True(hand.activeSelf);

        // Opening the shop ends the tutorial (disable) and shows the buy window.
        Game.Do("call UIIngame ShowEvoShop");
        Assert.Equal(TutorialStep.disable, Game.Data.tutorialStep);
        Assert.False(ui.tutorialTextObject.activeSelf);
        Assert.False(hand.activeSelf);
        Assert.True(ui.uiBuyEvo.IsActive());
        Assert.Empty(Game.Errors);
    }
}
