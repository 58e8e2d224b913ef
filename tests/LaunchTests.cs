using System.Linq;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void NewGameEntersSceneMainWithOneEggAndTheTutorial()
    {
        Game.New();
        Assert.NotNull(GameController.instance);
        Assert.Equal(0f, Game.Data.coins);
        Assert.Single(Game.Creatures());
        Assert.Equal(0, Game.Creatures()[0].creatureLevel);
        Assert.True(Game.Ui.tutorialTextObject.activeInHierarchy);
        Assert.Empty(Game.Errors);
    }
}
