/*
 * Checks assorted features after the tutorial: the open-window count in isGui, the evopedia,
 * incubator tanks, notifications on pause, analytics and share links, rate-us prompts, a gift and
 * the coin-boost bonus. NewAfterTutorial gives most tests the same starting point. The local Reach
 * goes through the debug spawn and closes the new-creature window, so any window that follows,
 * such as an era or rate-us window, is the one left open. Outside effects are read from what the
 * host records: the Android notification lists, the recorded Java calls and the engine log.
 */
using System;
using System.Linq;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

public class MiscJobTests
{
    /// <summary>
    /// One extra second after the tutorial merge lets the state settle before each test begins.
    /// </summary>
    static void NewAfterTutorial()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Run(1f);
    }

    // Reaches a level through the game's own spawn and closes the new-creature window it opens.
    static void Reach(int level)
    {
        Game.Do("call GameController DebugSpawn " + level);
        Game.Do("call UINewEvo CloseWindow");
    }

    static UIEvopediaWidget Entry(int level, BranchType branch)
    {
        // FindObjectsOfTypeAll also returns inactive widgets, and the null filter skips destroyed
        // ones.
        return Resources.FindObjectsOfTypeAll<UIEvopediaWidget>().First(w => w != null && w.evoLevel == level && w.branch == branch);
    }

    [Fact]
    public void WindowsKeepTheGuiCountBalanced()
    {
        NewAfterTutorial();
        Assert.Equal(0, Game.Controller.isGui);
        Game.Do("call UISettings Show");
        Game.Do("call UIIngame ShowBoostsWindow");
        // Each Show adds one to isGui. The second Hide of the boosts window below must not
        // subtract again, because the count would then drop below 0 instead of ending at 0.
        Assert.Equal(2, Game.Controller.isGui);
        Game.Do("call UIBoosts Hide");
        Game.Do("call UIBoosts Hide");
        Game.Do("call UISettings Hide");
        Assert.Equal(0, Game.Controller.isGui);
        Game.Do("call UIMessageSpeedUpVideo Show");
        // The speed-up click closes its own message, so no Hide is needed for the count to return
        // to 0.
        Game.Do("call UIMessageSpeedUpVideo OnSpeedUpClicked");
        Assert.Equal(0, Game.Controller.isGui);

        // Level 13 closes world 1: the era 3 window, closed with its extra Hide.
        Game.Do("call GameController DebugSpawn 13");
        Assert.Equal(1, Game.Controller.isGui);
        Game.Do("call UINewEvo CloseWindow");
        Assert.True(Game.Ui.uiNewEra.IsActive());
        // The era window follows the new-creature window and keeps the count at 1 until it is
        // closed.
        Assert.Equal(1, Game.Controller.isGui);
        Game.Do("call UINewEra CloseWindow");
        Assert.Equal(0, Game.Controller.isGui);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void EvopediaNamesDiscoveredCreaturesPerBranchAndHidesTheRest()
    {
        NewAfterTutorial();
        // Only culture level 31 is marked discovered, so that level shows its name under culture
        // and ??? under science and war.
        Game.Data.creaturesInventCulture[31] = true;
        Game.Do("call UIIngame ShowEvoPedia");
        Assert.Equal("Cell", Entry(1, BranchType.science).evoName.text);
        Assert.False(Entry(1, BranchType.science).evoImageLock.gameObject.activeSelf);
        Assert.Equal("???", Entry(3, BranchType.science).evoName.text);
        Assert.True(Entry(3, BranchType.science).evoImageLock.gameObject.activeSelf);
        Assert.Equal("Musician", Entry(31, BranchType.culture).evoName.text);
        Assert.Equal("???", Entry(31, BranchType.science).evoName.text);
        Assert.Equal("???", Entry(31, BranchType.war).evoName.text);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void IncubatorTanksUnlockWithTheWorldsReached()
    {
        NewAfterTutorial();
        // Ordering by tankID lines the tanks up with the expected pattern below.
        var tanks = Resources.FindObjectsOfTypeAll<BiotankWidget>().Where(t => t != null).OrderBy(t => t.tankID).ToList();
        Game.Do("call UIIngame ShowIncubator");
        Assert.True(Game.Ui.uiIncubator.IsActive());
        Assert.All(tanks, t => Assert.True(t.lockedFrame.activeSelf));
        Game.Do("call UIIncubator Hide");

        Reach(13);
        Game.Do("call UINewEra CloseWindow");
        Game.Do("call UIIngame ShowIncubator");
        // After level 13 the first two tanks are unlocked and the other four remain locked.
        Assert.Equal(new[] { false, false, true, true, true, true }, tanks.Select(t => t.lockedFrame.activeSelf));
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void PauseSchedulesTheNotificationsAndResumeCancelsThem()
    {
        NewAfterTutorial();
        Reach(7);
        Game.Do("call UINewEra CloseWindow");
        Game.Data.upgradesData.piggyBank = 1;
        // The daily reward is marked as claimed an hour ago, in round-trip format, before the
        // pause schedules the reminders.
        Game.Data.dailyReward.lastRewardClaimedTime = DateTime.Now.AddHours(-1).ToString("O");

        Game.Do("pause");
        var s = AndroidNotificationCenter.Scheduled;
        // Each reminder's fire time is measured from now, and each range leaves a little room for
        // the time the pause took.
        Assert.InRange((s[1001].FireTime - DateTime.UtcNow).TotalMinutes, 29, 30);
        Assert.InRange((s[1002].FireTime - DateTime.UtcNow).TotalHours, 22.9, 23);
        Assert.InRange((s[1000].FireTime - DateTime.UtcNow).TotalHours, 47.9, 48);
        Assert.InRange((s[1003].FireTime - DateTime.UtcNow).TotalHours, 23.9, 24);
        // The weekly offer's reminder (when the week's offer is still ahead) is for Saturday.
        if (s.TryGetValue(1004, out var weekly))
        {
            Assert.Equal(DayOfWeek.Saturday, weekly.FireTime.DayOfWeek);
        }

        Game.Do("resume");
        Assert.Empty(s);
        // The scheduled list is empty and all four ids 1000 to 1003 appear among the cancelled
        // ones.
        Assert.Superset(new[] { 1000, 1001, 1002, 1003 }.ToHashSet(), AndroidNotificationCenter.Cancelled.ToHashSet());
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AnalyticsGetTheEventsAndAReceivedLinkPaysADayOfX2FromLevel6()
    {
        Game.New();
        Game.Do("link https://share-links.example/app_en");
        // The link reaches the game once its analytics have subscribed, from a worker thread.
        for (int i = 0; i < 500 && !AnalyticsManager.instance.firebaseAnalytics.isDynamicLinkReceived; i++)
        {
            System.Threading.Thread.Sleep(10);
            Game.Run(0.02f);
        }
        // The log line shows the received link was recorded as an analytics event.
        Assert.Contains(Game.Log, l => l == "[Firebase] LogEvent share_link_received");
        Game.PlayTutorialMerge();
        Assert.Contains(Game.Log, l => l.StartsWith("[DevToDev] Tutorial"));
        Assert.Contains(Game.Log, l => l.StartsWith("[DevToDev] CustomEvent level_reached level=2"));
        // The share reward button stays hidden until level 6.
        Assert.False(Game.Ui.uiRewardShareButton.activeSelf);

        Reach(6);
        Assert.True(Game.Ui.uiRewardShareButton.activeSelf);
        Game.Do("call UIIngame ShowLinkRewardWindow");
        Assert.Equal("x2 income for 24 h", Game.Ui.uiMessageGetRewardShareLink.x2InfoText.text);
        Game.Do("call UIMessageGetRewardShareLink OnGetRewardClick");
        // 86400 seconds is 24 hours, and the range allows for up to a second already spent.
        Assert.InRange(Game.Data.boostX2Cooldown, 86399f, 86400f);
        Assert.True(Game.Ui.uiBoostX2.activeSelf);
        Assert.True(Game.Data.dynamicLinkRewardClaimed);
        Assert.Contains(Game.Log, l => l == "[Firebase] LogEvent share_link_rewarded");
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void ShareSendsTheLinkAndPaysFiveMinutesOfIncome()
    {
        NewAfterTutorial();
        Game.Do("call GameController DebugSpawn 7");
        Assert.True(Game.Ui.uiNewEvo.shareButton.activeSelf);
        // The recorded calls are cleared, so only the share's Java calls are checked.
        AndroidJavaObject.Calls.Clear();
        Game.Do("call UINewEvo OnShareButtonPressed");
        Assert.Contains("android.content.Intent.putExtra(EXTRA_TEXT, https://share-links.example/app_en)", AndroidJavaObject.Calls);
        Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("startActivity(android.content.Intent.createChooser)"));
        Assert.True(Game.Ui.uiMessageGetReward.IsActive());

        // 300 seconds of income is five minutes' worth.
        float reward = Game.Data.coinsPS * 300f;
        Assert.Equal("+" + Evolution.Utils.RoundNumber(reward), Game.Ui.uiMessageGetReward.rewardText.text);
        float coins = Game.Data.coins;
        Game.Do("call UIMessageGetReward OnGetRewardClick");
        // The extra coinsPS × 6 allows for creature payouts that land while the click runs.
        Assert.InRange(Game.Data.coins - coins, reward, reward + Game.Data.coinsPS * 6f);
        Assert.False(Game.Ui.uiMessageGetReward.IsActive());
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void RateUsAfterLevel14OpensTheStorePageAndStopsAsking()
    {
        NewAfterTutorial();
        Reach(14);
        Assert.True(Game.Ui.uiMessageRateUs.IsActive());
        Game.Do("call UIMessageRateUs OnRateClick");
        // Rating opens the store page, recorded in the log, and closes the prompt.
        Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=com.example.app", Game.Log);
        Assert.False(Game.Ui.uiMessageRateUs.IsActive());
        Reach(20);
        // Once the player has rated, reaching level 20 asks no more, and isGui back at 0 shows the
        // closed prompt left no count behind.
        Assert.False(Game.Ui.uiMessageRateUs.IsActive());
        Assert.Equal(0, Game.Controller.isGui);
    }

    [Fact]
    public void RateUsAsksOnlyAtItsLevelsAgainAfterLaterAndNotAfterDecline()
    {
        NewAfterTutorial();
        Reach(13);
        Game.Do("call UINewEra CloseWindow");
        // Level 13 does not ask, level 14 does, and after Later, level 15 stays quiet until level
        // 20 asks again.
        Assert.False(Game.Ui.uiMessageRateUs.IsActive());
        Reach(14);
        Game.Do("call UIMessageRateUs OnLaterClick");
        Reach(15);
        Assert.False(Game.Ui.uiMessageRateUs.IsActive());
        Reach(20);
        Assert.True(Game.Ui.uiMessageRateUs.IsActive());
        Game.Do("call UIMessageRateUs OnDeclineClick");
        // After Decline, level 26 does not ask, and no store URL is ever opened.
        Reach(26);
        Assert.False(Game.Ui.uiMessageRateUs.IsActive());
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("OpenURL"));
        Assert.Equal(0, Game.Controller.isGui);
    }

    [Fact]
    public void ChristmasGiftFliesAGemAndAdds100GemsOnce()
    {
        NewAfterTutorial();
        int gems = Game.Data.GemsTotal;
        Game.Do("call UIXMasGift Show");
        Game.Do("call UIXMasGift OnCollectPressed");
        Assert.False(Game.Find<UIXMasGift>().IsActive());
        Assert.True(Game.Ui.fx_GetGem.activeSelf);
        // The gems arrive only when the flying gem finishes, so the total is unchanged until two
        // seconds have run.
        Assert.Equal(gems, Game.Data.GemsTotal);
        Game.Run(2f);
        Assert.False(Game.Ui.fx_GetGem.activeSelf);
        Assert.Equal(gems + 100, Game.Data.GemsTotal);
        Assert.True(Game.Data.xMasGift2018Taken);

        Game.Do("call UIXMasGift Show");
        Game.Do("call UIXMasGift OnCollectPressed");
        // The taken flag stops a second collect from paying again.
        Game.Run(2f);
        Assert.Equal(gems + 100, Game.Data.GemsTotal);
    }

    [Fact]
    public void TappingTheBonusStartsTheCoinBoostAndItsCooldownThatGemsEnd()
    {
        NewAfterTutorial();
        var boost = Game.Find<CoinBoost>();
        var bonus = Game.Find<BonusCoinBoost>();
        Game.Tap(boost.gameObject);
        Assert.False(boost.gameObject.activeSelf);
        // The tap hides the boost and starts a cooldown of about 300 seconds.
        Assert.InRange(bonus.timeLeft, 299f, 300f);
        var creature = Game.Creatures().First(c => c.creatureLevel > 0);
        Assert.True(creature.coinBoostStartTime > 0);

        Game.Data.gems = 10;
        Game.Data.gemsPurchased = 0;
        Game.Do("call UIMessageSpeedUp Init BonusCoinBoost");
        Assert.Equal("3", Game.Ui.uiMessageSpeedUp.priceText.text);
        Game.Do("call UIMessageSpeedUp OnBuyClicked");
        // With 10 gems, none purchased and a price of 3, the total ends at 7, the boost returns
        // and the cooldown drops to 0.
        Assert.Equal(7, Game.Data.GemsTotal);
        Assert.True(boost.gameObject.activeSelf);
        Assert.Equal(0f, bonus.timeLeft);
        Assert.False(Game.Ui.uiMessageSpeedUp.IsActive());
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void BonusIgnoresTapsUnderAWindowNeedsTheGemsAndReturnsWhenTheCooldownEnds()
    {
        NewAfterTutorial();
        var boost = Game.Find<CoinBoost>();
        var bonus = Game.Find<BonusCoinBoost>();
        Game.Do("call UISettings Show");
        Game.Tap(boost.gameObject);
        // The tap under the open settings window is ignored, and the same tap works once the
        // window is hidden.
        Assert.True(boost.gameObject.activeSelf);
        Game.Do("call UISettings Hide");
        Game.Tap(boost.gameObject);
        Assert.False(boost.gameObject.activeSelf);

        Game.Data.gems = 2;
        Game.Data.gemsPurchased = 0;
        Game.Do("call UIMessageSpeedUp Init BonusCoinBoost");
        Game.Do("call UIMessageSpeedUp OnBuyClicked");
        // With 2 gems the purchase opens the no-gems message, spends nothing and leaves the boost
        // hidden.
        Assert.True(Game.Ui.uiMessageNoGems.IsActive());
        Assert.Equal(2, Game.Data.GemsTotal);
        Assert.False(boost.gameObject.activeSelf);
        Game.Do("call UIMessageNoGems Hide");

        bonus.timeLeft = 1f;
        Game.Run(1.1f);
        // With the cooldown set to 1 second, after 1.1 seconds the boost is back and timeLeft
        // rests at 0.
        Assert.True(boost.gameObject.activeSelf);
        Assert.Equal(0f, bonus.timeLeft);
        Assert.Empty(Game.Errors);
    }
}
