using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class OfferTests
{
    // Job 17: past level 6 the video offer's button appears after its cooldown; accepting plays an
    // ad that pays five minutes of income or 5 gems.
    [Fact]
    public void VideoOfferAppearsAndPaysCoinsOrGemsForAnAd()
    {
        Game.Reach(7);
        Game.Controller.videoOfferTimer = Game.Controller.VIDEO_OFFER_START_COOLDOWN - 0.5f;
        Game.Run(1f);
        Assert.True(Game.Ui.uiVideoOfferButton.activeSelf);
        float coins = Game.Data.coins, cps = Game.Data.coinsPS;
        int gems = Game.Data.GemsTotal;
        Game.Do("call UIVideoOffer Init");
        var offer = Game.Find<UIVideoOffer>();
        bool coinOffer = offer.frameCoins.activeSelf;
        Assert.NotEqual(coinOffer, offer.frameGems.activeSelf);

        Game.Do("call UIVideoOffer OnYesPressed");
        Game.Run(0.1f);
        Assert.False(offer.IsActive());
        Assert.False(Game.Ui.uiVideoOfferButton.activeSelf);
        Assert.Equal(coinOffer ? 0 : 5, Game.Data.GemsTotal - gems);
        Assert.InRange(Game.Data.coins - coins, coinOffer ? cps * 300 : 0, (coinOffer ? cps * 300 : 0) + cps * 3);
        Assert.Empty(Game.Errors);
    }

    // The starter offer shows after an hour of play for an hour; bought, it grants two creatures of
    // the best level and its gems without the level bonus, and stays away.
    [Fact]
    public void StarterOfferAfterAnHourGrantsCreaturesAndGems()
    {
        Game.Reach(7);
        Game.Data.timePlayed = 3599.5f;
        Game.Run(1f);
        Assert.True(Game.Ui.uiStarterOffer.activeSelf);
        Assert.InRange(Game.Data.offerData.starterOfferTimeLeft, 3599f, 3600f);
        Game.Do("call UIOfferStarter Show");
        var window = Game.Find<UIOfferStarter>();
        Assert.Equal("+300", window.offerValueText.text);
        Assert.EndsWith("USD", window.buyButtonText.text);

        int gems = Game.Data.GemsTotal;
        StoreStub.PayNext = true;
        Game.Do("call UIOfferStarter OnBuyButtonPressed");
        Game.Run(0.1f);
        Assert.False(window.IsActive());
        Assert.Equal(gems + 300, Game.Data.GemsTotal);
        Assert.Equal(3, Game.Creatures(1).Count(c => c.creatureLevel == 7));
        Assert.True(Game.Data.offerData.starterOfferClaimed);
        Assert.False(Game.Ui.uiStarterOffer.activeSelf);
        Assert.Equal(1, Game.Data.purchaseLevel);
        Assert.Empty(Game.Errors);
    }

    // Unbought, the starter offer goes away when its hour is over.
    [Fact]
    public void StarterOfferEndsAfterItsHour()
    {
        Game.Reach(7);
        Game.Data.timePlayed = 3601f;
        Game.Data.offerData.starterOfferShowed = true;
        Game.Data.offerData.starterOfferTimeLeft = 0.5f;
        Game.Run(0.2f);
        Assert.True(Game.Ui.uiStarterOffer.activeSelf);
        Game.Run(0.5f);
        Assert.False(Game.Ui.uiStarterOffer.activeSelf);
    }

    // The weekly offer counts its 48 hours down on its button; bought, it grants three creatures of
    // the best level, a day of x2 income and its gems, and hides its button.
    [Fact]
    public void WeeklyOfferCountsDownAndGrantsCreaturesX2AndGems()
    {
        Game.Reach(7);
        var offers = OffersManager.instance;
        Game.Data.offerData.weeklyOfferShowed = true;
        Game.Data.offerData.weeklyOfferTimeLeft = 48 * 3600;
        offers.weeklyOfferButton.SetActive(true);
        Game.Run(0.1f);
        Assert.Equal("47:59", offers.weeklyOfferTimerText.text);
        Game.Data.offerData.weeklyOfferTimeLeft = 30.5f;
        Game.Run(0.1f);
        Assert.Equal("00:30", offers.weeklyOfferTimerText.text);

        Game.Do("call UIOfferWeekly Show");
        Assert.Equal("+1000", Game.Find<UIOfferWeekly>().offerValueText.text);
        int gems = Game.Data.GemsTotal;
        StoreStub.PayNext = true;
        Game.Do("call UIOfferWeekly OnBuyButtonPressed");
        Game.Run(0.1f);
        Assert.Equal(gems + 1100, Game.Data.GemsTotal);
        Assert.Equal(4, Game.Creatures(1).Count(c => c.creatureLevel == 7));
        Assert.InRange(Game.Data.boostX2Cooldown, 86399f, 86400f);
        Assert.True(Game.Ui.uiBoostX2.activeSelf);
        Assert.True(Game.Data.offerData.weeklyOfferClaimed);
        Assert.False(offers.weeklyOfferButton.activeSelf);
        Assert.Empty(Game.Errors);
    }
}
