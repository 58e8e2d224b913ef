using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    static UIGemShop Shop => Game.Ui.uiGemShop;

    // Job 18: the gem shop shows the store prices and each bundle's gems with the bonus of the
    // purchase level; a paid bundle grants its gems times that bonus and raises the level.
    [Fact]
    public void PaidBundleGrantsItsGemsWithTheLevelBonusAndRaisesTheLevel()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call UIIngame ShowGemShop");
        Assert.Equal("Bank level: 1", Shop.levelCurrentText.text);
        Assert.EndsWith(" USD", Shop.shopItems[0].priceGem.text);
        Assert.Equal("110", Shop.shopItems[0].valueGem.text);
        Assert.Equal("10", Shop.shopItems[0].bonusGem.text);
        int purchased = Game.Data.gemsPurchased;

        StoreStub.PayNext = true;
        Game.Do("call UIGemShop Buy_Bundle 1");
        Game.Run(0.1f);
        Assert.False(Shop.IsActive());
        Assert.Equal(purchased + 110, Game.Data.gemsPurchased);
        Assert.Equal(2, Game.Data.purchaseLevel);
        Game.Do("call UIIngame ShowGemShop");
        Assert.Equal("Bank level: 2", Shop.levelCurrentText.text);
        Assert.Equal("125", Shop.shopItems[0].valueGem.text);
        Assert.Empty(Game.Errors);
    }

    // An unpaid purchase grants nothing; every bundle button reaches the store; the bonus grows to
    // 50% at level 3, the top.
    [Fact]
    public void UnpaidGrantsNothingAndEveryBundleButtonBuys()
    {
        Game.New();
        Game.PlayTutorialMerge();
        int purchased = Game.Data.gemsPurchased;
        Game.Do("call UIGemShop Buy_Bundle 2");
        Game.Run(0.1f);
        Assert.Equal(purchased, Game.Data.gemsPurchased);
        Assert.Equal(1, Game.Data.purchaseLevel);

        int[] gems = { 100, 500, 1200, 3000, 6500 };
        float[] bonus = { 1.1f, 1.25f, 1.5f, 1.5f, 1.5f };
        for (int i = 0; i < 5; i++)
        {
            purchased = Game.Data.gemsPurchased;
            StoreStub.PayNext = true;
            Game.Do("call UIGemShop Buy_Bundle_" + (i + 1));
            Game.Run(0.1f);
            Assert.Equal((int)(gems[i] * bonus[i]), Game.Data.gemsPurchased - purchased);
        }
        Assert.Equal(3, Game.Data.purchaseLevel);
        Assert.Empty(Game.Errors);
    }

    // The DNA vault is bought from the boosts window: its gems become purchased gems, the vault
    // empties and the purchase level rises.
    [Fact]
    public void VaultPurchaseGrantsTheVaultsGems()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Data.dnaBankValue = 321;
        int purchased = Game.Data.gemsPurchased;
        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Run(1.6f);
        Assert.Equal("+321", Game.Ui.uiBoosts.boostDNAValue.text);
        Assert.True(Game.Ui.uiBoosts.boostDNAButton.interactable);
        StoreStub.PayNext = true;
        Game.Do("call UIBoosts OnDNABankPressed");
        Game.Run(0.1f);
        Assert.False(Game.Ui.uiBoosts.IsActive());
        Assert.Equal(purchased + 321, Game.Data.gemsPurchased);
        Assert.Equal(0f, Game.Data.dnaBankValue);
        Assert.Equal(2, Game.Data.purchaseLevel);
        Assert.Empty(Game.Errors);
    }
}
