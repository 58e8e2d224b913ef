using System.Linq;
using Xunit;

public class UpgradeTests
{
    // Job 11: a common upgrade bought for coins in the upgrade window changes its effect: the egg
    // interval drops by half a second.
    [Fact]
    public void CommonUpgradeForCoinsShortensTheEggInterval()
    {
        Game.Reach(5);
        Assert.True(Game.Ui.upgradeButton.activeSelf);
        Game.Data.coins = 10000;
        Game.Do("call UIIngame ShowUpgradeWindow");
        Assert.False(Game.Ui.icoNewUpgrades.activeSelf);
        var widget = Game.Find<UpgradeEggSpawn>();
        Assert.Equal("2000", widget.upgradePriceText.text);

        Game.Do("call UpgradeEggSpawn OnBuyPressed");
        Assert.Equal(8000f, Game.Data.coins);
        Assert.Equal(1, Game.Data.upgradesData.eggSpawn);
        Assert.Equal("Every 9.5 s", widget.effectText.text);
        Assert.Equal("10000", widget.upgradePriceText.text);
        Assert.Equal(1, Game.Data.questData.upgradesPurchased);
        Game.Do("call GameController SpawnEgg");
        Assert.InRange(Game.Data.spawnTimeLeft, 9.45f, 9.5f);
        Assert.Empty(Game.Errors);
    }

    // The cost upgrade's discount (5% a level) lowers shown and charged coin prices; epic upgrades
    // cost their full price in gems, their buy button follows the gems, and too few gems show the
    // no-gems message.
    [Fact]
    public void CommonPricesLessTheDiscountEpicPricesInGems()
    {
        Game.Reach(5);
        Game.Data.upgradesData.upgradeCost = 2;
        Game.Data.coins = 1800;
        Game.Data.gems = 40;
        Game.Data.gemsPurchased = 0;
        Game.Do("call UIIngame ShowUpgradeWindow");
        Assert.Equal("1800", Game.Find<UpgradeEggSpawn>().upgradePriceText.text);
        Game.Do("call UpgradeEggSpawn OnBuyPressed");
        Assert.Equal(0f, Game.Data.coins);

        Game.Do("call UIUpgrade OnEpicSelectorClick");
        Game.Do("call UIUpgrade Hide");
        Game.Do("call UIIngame ShowUpgradeWindow");
        Assert.Equal("30", Game.Find<UpgradeCost>().upgradePriceText.text);
        Assert.True(Game.Find<UpgradeCost>().buyButton.interactable);
        Game.Do("call UpgradeCost OnBuyGemsPressed");
        Assert.Equal(3, Game.Data.upgradesData.upgradeCost);
        Assert.Equal(10, Game.Data.gems);
        Assert.Equal(0f, Game.Data.coins);
        Assert.False(Game.Find<UpgradeCost>().buyButton.interactable);
        Assert.Equal(1, Game.Data.questData.upgradesEpicPurchased);

        Game.Do("call UpgradeCost OnBuyGemsPressed");
        Assert.True(Game.Ui.uiMessageNoGems.IsActive());
        Assert.Equal(3, Game.Data.upgradesData.upgradeCost);
        Assert.Equal(10, Game.Data.gems);

        Game.Data.coins = 10000;
        Game.Do("call UpgradeEggSpawn OnBuyPressed");
        Assert.Equal(10000f - 8500f, Game.Data.coins);
        Assert.Empty(Game.Errors);
    }

    // Every one of the 21 upgrades, bought once with its button, raises its own level (and only
    // that) and changes its row; world income and world capacity change in the game.
    [Fact]
    public void EachUpgradeRaisesItsOwnLevelAndEffect()
    {
        Game.Reach(5);
        Game.Data.worldUnlocked = 6;
        Game.Data.coins = 1e18f;
        Game.Data.gems = 10000;
        float cps = Game.Data.coinsPS;
        Game.Do("call UIIngame ShowUpgradeWindow");
        var widgets = Game.Find<UIUpgrade>().GetComponentsInChildren<UIBuyUpgradeWidget>(true);
        Assert.Equal(21, widgets.Length);
        int bought = 0;
        foreach (var w in widgets)
        {
            Game.Do("call UIUpgrade " + (w.isEpic ? "OnEpicSelectorClick" : "OnCommonSelectorClick"));
            string effect = w.effectText.text;
            Game.Do("call " + w.GetType().Name + (w.isEpic ? " OnBuyGemsPressed" : " OnBuyPressed"));
            bought++;
            Assert.Equal(bought, Game.Data.GetUpgradesNumber());
            Assert.Equal("x1", w.quantityText.text);
            Assert.NotEqual(effect, w.effectText.text);
        }
        Assert.Equal(9, Game.Data.GetEpicUpgradesNumber());
        Assert.Equal(17, Game.Data.maxCreaturesNum);
        Assert.Equal(cps * (1 + 7 * 0.3f), Game.Data.coinsPS, 3);
        Assert.Empty(Game.Errors);
    }

    // Rows stay locked until their world or level is reached; info buttons open the popup; the
    // tabs swap the lists; a maxed row hides its buy button.
    [Fact]
    public void LocksInfoTabsAndMaxedRows()
    {
        Game.Reach(5);
        Game.Data.upgradesData.upgradeComboLine = 5;
        Game.Do("call UIIngame ShowUpgradeWindow");
        var ui = Game.Find<UIUpgrade>();
        Assert.True(ui.upgradeContainer.activeSelf);
        Assert.False(ui.upgradeContainerEpic.activeSelf);
        Assert.True(Game.Find<UpgradeEggQuality>().lockerFrame.activeSelf);
        Assert.True(Game.Find<UpgradeWorld2>().lockerFrame.activeSelf);
        Assert.True(Game.Find<UpgradeMerger>().lockerFrame.activeSelf);

        Game.Do("call UpgradePig ShowInfo");
        Assert.True(Game.Ui.uiMessageUpgradeInfo.IsActive());
        Assert.Equal("Piggy Bank", Game.Ui.uiMessageUpgradeInfo.captionText.text);
        Game.Do("call UIMessageUpgradeInfo Hide");

        Game.Do("call UIUpgrade OnEpicSelectorClick");
        Assert.False(ui.upgradeContainer.activeSelf);
        Assert.True(ui.upgradeContainerEpic.activeSelf);
        Assert.True(ui.commonButonIn.activeSelf);
        var combo = Game.Find<UpgradeComboLine>();
        Assert.True(combo.upgradeCompleteImage.activeSelf);
        Assert.False(combo.buyButton.gameObject.activeSelf);
        Game.Do("call UIUpgrade OnCommonSelectorClick");
        Game.Do("call UIUpgrade Hide");

        Game.Data.evoMaxLevel = 12;
        Game.Data.worldUnlocked = 2;
        Game.Do("call UIIngame ShowUpgradeWindow");
        Assert.False(Game.Find<UpgradeEggQuality>().lockerFrame.activeSelf);
        Assert.False(Game.Find<UpgradeWorld2>().lockerFrame.activeSelf);
        Assert.False(Game.Find<UpgradeMerger>().lockerFrame.activeSelf);
        Assert.True(Game.Find<UpgradeWorld4>().lockerFrame.activeSelf);
        Assert.Empty(Game.Errors);
    }
}
