using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static UIBuyEvoWidget Widget(int level)
    {
        return Game.Find<UIBuyEvo>().shopContainer.GetComponentsInChildren<UIBuyEvoWidget>(true).Single(w => w.evoLevel == level);
    }

    // Job 10: the shop sells levels up to the best minus 2; a coin purchase spawns the creature and
    // raises its price by half; the ad is offered on the top level shown.
    [Fact]
    public void ShopSellsLevelsUpToTheBestMinusTwoForCoins()
    {
        Game.Reach(5);
        Game.Data.coins = 1000;
        Game.Do("call UIIngame ShowEvoShop");
        Assert.True(Game.Ui.uiBuyEvo.IsActive());
        Assert.True(Widget(3).gameObject.activeSelf);
        Assert.False(Widget(4).gameObject.activeSelf);
        Assert.True(Widget(3).watchAdButton.gameObject.activeSelf);
        Assert.False(Widget(2).watchAdButton.gameObject.activeSelf);
        Assert.Equal("100", Widget(1).evoPriceVal.text);
        int ones = Game.Creatures().Count(c => c.creatureLevel == 1);

        Game.Do("call UIBuyEvoWidget#1 OnBuyPressed");
        Assert.Equal(900f, Game.Data.coins);
        Assert.Equal(ones + 1, Game.Creatures().Count(c => c.creatureLevel == 1));
        Assert.Equal(1, Game.Data.creaturesPurchased[1]);
        Assert.Equal("150", Widget(1).evoPriceVal.text);
        Assert.Empty(Game.Errors);
    }

    // Gems buy the creature at its fixed gem price without raising the coin price; the ad buys the
    // top level shown after closing the shop.
    [Fact]
    public void GemsAndAdsBuyCreaturesWithoutRaisingTheCoinPrice()
    {
        Game.Reach(5);
        Game.Data.gems = 5;
        Game.Data.gemsPurchased = 0;
        Game.Do("call UIIngame ShowEvoShop");
        Game.Do("call UIBuyEvoWidget#3 OnBuyGemsPressed");
        Assert.Equal(3, Game.Data.GemsTotal);
        Assert.Equal(1, Game.Data.creaturesPurchased[3]);
        Assert.Equal(0, Game.Data.creaturesPurchasedCoins[3]);
        Assert.Equal("325", Widget(3).evoPriceVal.text);
        Assert.Single(Game.Creatures(), c => c.creatureLevel == 3);

        Game.Do("call UIBuyEvoWidget#3 OnWatchAdPressed");
        Game.Run(0.1f);
        Assert.False(Game.Ui.uiBuyEvo.IsActive());
        Assert.Equal(2, Game.Creatures().Count(c => c.creatureLevel == 3));
        Assert.Equal(Game.Controller.REWARD_VIDEO_MAX - 1, Game.Data.rewardVideosLeft);
        Assert.Empty(Game.Errors);
    }

    // A full world shows the no-room message, too few coins buy nothing, too few gems show the
    // no-gems message; nothing is charged.
    [Fact]
    public void ShopRefusesWithoutRoomCoinsOrGems()
    {
        Game.Reach(5);
        Game.Data.gems = 1;
        Game.Data.gemsPurchased = 0;
        Game.Data.coins = 99;
        Game.Do("call UIIngame ShowEvoShop");
        Assert.False(Widget(1).buyButton.interactable);
        Game.Do("call UIBuyEvoWidget#1 OnBuyPressed");
        Game.Do("call UIBuyEvoWidget#3 OnBuyGemsPressed");
        Assert.True(Game.Ui.uiMessageNoGems.IsActive());
        Assert.Equal(99f, Game.Data.coins);
        Assert.Equal(1, Game.Data.gems);
        Assert.Equal(0, Game.Data.creaturesPurchased.Sum());

        while (Game.Data.worldData[0].creaturesNum < Game.Data.maxCreaturesNum)
        {
            Game.Do("call GameController DebugSpawn 1");
        }
        Game.Data.coins = 1000;
        Game.Do("call UIBuyEvoWidget#1 OnBuyPressed");
        Assert.True(Game.Ui.uiMessageNoRoom.IsActive());
        Assert.Equal(1000f, Game.Data.coins);
        Assert.Equal(0, Game.Data.creaturesPurchased.Sum());
        Assert.Empty(Game.Errors);
    }

    // A level unlocked for sale shows the "new" badges until the shop has been open and closed.
    [Fact]
    public void NewBadgeShowsUntilTheShopIsClosed()
    {
        Game.Reach(5);
        Assert.True(Game.Ui.icoNewBuyEvo.activeSelf);
        Game.Do("call UIIngame ShowEvoShop");
        Assert.False(Game.Ui.icoNewBuyEvo.activeSelf);
        Assert.True(Widget(3).icoNew.activeSelf);
        Assert.False(Widget(2).icoNew.activeSelf);
        Game.Do("call UIBuyEvo Hide");
        Game.Do("call UIIngame ShowEvoShop");
        Assert.False(Widget(3).icoNew.activeSelf);
    }
}
