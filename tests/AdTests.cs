/*
 * Tests rewarded ads by driving the game through the Game harness: each test starts a game, sends
 * "call" commands to UI handlers, advances time with Game.Run, then checks saved data, UI flags
 * and log lines. Ad network failures are staged through the STUB_ADS_FAIL environment variable,
 * which the ad stubs read at each request. A lost connection is staged through
 * Application.internetReachability. Most tests end by asserting that Game.Errors is empty, so a
 * reported exception fails them even when the visible outcome is right.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    // A game at level 6 (the shop sells levels 1..4, one of them for an ad), the launch ad cooldown
    // run out.
    static void StartAtLevel6()
    {
        Game.New();
        Game.PlayTutorialMerge();
        Game.Do("call GameController DebugSpawn 6");
        Game.Do("call UINewEvo CloseWindow");
        Game.Run(30f);
    }

    // The open shop's widget that offers the ad, and its number for the call command.
    static UIBuyEvoWidget AdWidget(out int index)
    {
        var all = Resources.FindObjectsOfTypeAll<UIBuyEvoWidget>().Where(w => w != null).ToList();
        // If no widget matches, FindIndex gives -1 and all[-1] throws ArgumentOutOfRangeException,
        // so the test fails here rather than later. The evoLevel > 0 and activeSelf checks limit
        // the search to offered shop entries whose ad button is shown.
        index = all.FindIndex(w => w.evoLevel > 0 && w.gameObject.activeSelf && w.watchAdButton.gameObject.activeSelf);
        return all[index];
    }

    [Fact]
    public void WatchedAdPaysItsRewardTypeStartsTheAdCooldownAndCountsVideosLeft()
    {
        StartAtLevel6();
        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Do("call UIBoosts OnX2BoostPressed");
        // The x2 boost lasts 7200 seconds (BoostTests expects 7199 to 7200), so the 7100 bound
        // leaves room for the time the frame loop has already run.
        Assert.True(Game.Data.boostX2Cooldown > 7100f);
        Assert.True(Game.Ui.uiBoostX2.activeSelf);
        Assert.Equal(5, Game.Data.rewardVideosLeft);

        // The shop's ad button waits for the ad cooldown.
        Game.Do("call UIIngame ShowEvoShop");
        var widget = AdWidget(out int index);
        Assert.True(widget.watchAdButton.cooldownWidget.activeSelf);
        Assert.False(widget.watchAdButton.GetComponent<Button>().enabled);
        // The ad watched for the boost started the ad cooldown; 31 seconds of game time let it run
        // out, and the button turns back on.
        Game.Run(31f);
        Assert.False(widget.watchAdButton.cooldownWidget.activeSelf);
        Assert.True(widget.watchAdButton.GetComponent<Button>().enabled);

        // The reward is measured as one more creature at the widget's level, so the count is taken
        // before the call.
        int count = Game.Creatures().Count(c => c.creatureLevel == widget.evoLevel);
        Game.Do("call UIBuyEvoWidget#" + index + " OnWatchAdPressed");
        Assert.Equal(count + 1, Game.Creatures().Count(c => c.creatureLevel == widget.evoLevel));
        Assert.Equal(4, Game.Data.rewardVideosLeft);
        // Once the reward is paid, the pending reward type goes back to none.
        Assert.Equal(RewardType.none, AdManager.instance._rewardType);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void LastVideoStartsTheVideoCooldownThatRefillsTheVideos()
    {
        StartAtLevel6();
        // With one video left, this ad is the last one, and it starts the roughly 600 second video
        // cooldown checked below.
        Game.Data.rewardVideosLeft = 1;
        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Do("call UIBoosts OnTimewarpADPressed");
        Game.Run(0.1f);
        Assert.Equal(0, Game.Data.rewardVideosLeft);
        Assert.True(Game.Data.rewardVideoCooldown > 590f);
        Assert.True(Game.Ui.buyEvoTimer.activeSelf);
        // Cutting the cooldown to 1 second and running 1.1 lets it expire in one step, which
        // refills the count to 5 and hides the timer.
        Game.Data.rewardVideoCooldown = 1f;
        Game.Run(1.1f);
        Assert.Equal(5, Game.Data.rewardVideosLeft);
        Assert.False(Game.Ui.buyEvoTimer.activeSelf);
    }

    [Fact]
    public void NoInternetShowsItsMessageAndFailingAdMobFallsBackToUnityAdsThenToFreeRewardsUpToTheLimitThenNoVideo()
    {
        StartAtLevel6();
        Application.internetReachability = NetworkReachability.NotReachable;
        // The finally block restores reachability even if a call throws, so the later steps of
        // this test run online.
        try
        {
            Game.Do("call UIIngame ShowBoostsWindow");
            Game.Do("call UIBoosts OnX2BoostPressed");
            Game.Run(0.1f);
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.True(Game.Ui.uiMessageNoInternet.IsActive());
        // With no connection, no ad is requested and the boost is not granted.
        Assert.True(Game.Data.boostX2Cooldown <= 0f);
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("[AdMob] Show"));
        Game.Do("call UIMessageNoInternet Hide");

        // The time warp ad pays 5 minutes of income.
        float warp = Game.Data.coinsPS * 300f - 1f;
        // The Monetization stub reacts only to "all", so with "admob" Unity Ads still serves the
        // ad and logs Finished.
        Environment.SetEnvironmentVariable("STUB_ADS_FAIL", "admob");
        float coins = Game.Data.coins;
        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Do("call UIBoosts OnTimewarpADPressed");
        Game.Run(0.1f);
        Assert.Contains(Game.Log, l => l.StartsWith("[UnityAds] Show") && l.EndsWith("Finished"));
        Assert.True(Game.Data.coins - coins >= warp);
        Assert.Equal(4, Game.Data.rewardVideosLeft);

        Environment.SetEnvironmentVariable("STUB_ADS_FAIL", "all");
        // Each of the three failed requests offers a free reward worth the full warp. The count
        // falls from 4 to 1, so every free reward also uses a video.
        for (int i = 0; i < 3; i++)
        {
            coins = Game.Data.coins;
            Game.Do("call UIIngame ShowBoostsWindow");
            Game.Do("call UIBoosts OnTimewarpADPressed");
            Game.Run(0.1f);
            Assert.True(Game.Ui.uiMessageNoVideoReward.IsActive());
            Game.Do("call UIMessageNoVideoReward GetRewards");
            Assert.True(Game.Data.coins - coins >= warp);
        }
        Assert.Equal(1, Game.Data.rewardVideosLeft);
        coins = Game.Data.coins;
        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Do("call UIBoosts OnTimewarpADPressed");
        Game.Run(0.1f);
        // After three free rewards, a fourth failure shows the plain no-video message and pays
        // less than a warp.
        Assert.False(Game.Ui.uiMessageNoVideoReward.IsActive());
        Assert.True(Game.Ui.uiMessageNoVideo.IsActive());
        Assert.True(Game.Data.coins - coins < warp);
        Assert.Empty(Game.Errors);
    }

    [Fact]
    public void AdsMissingAtLaunchShowNothingUntilThePlayerAsks()
    {
        Game.New();
        // The variable is set before Host.Start, so the requests made at launch already find no
        // ads.
        Environment.SetEnvironmentVariable("STUB_ADS_FAIL", "all");
        Host.Start(Game.Folder);
        Game.Run(1f);
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("[UnityAds] Show"));
        Assert.Equal(0, AdManager.instance.freeRewardsGained);
        Assert.False(Game.Ui.uiMessageNoVideoReward.IsActive());
        Assert.Empty(Game.Errors);

        Game.Do("call UIIngame ShowBoostsWindow");
        Game.Do("call UIBoosts OnX2BoostPressed");
        Game.Run(0.1f);
        Assert.True(Game.Ui.uiMessageNoVideoReward.IsActive());
        Game.Do("call UIMessageNoVideoReward GetRewards");
        Assert.True(Game.Data.boostX2Cooldown > 7100f);

        // Once ads are back, a request that finds AdMob unloaded loads it again for the next one.
        Environment.SetEnvironmentVariable("STUB_ADS_FAIL", null);
        for (int i = 0; i < 2; i++)
        {
            Game.Do("call UIIngame ShowBoostsWindow");
            Game.Do("call UIBoosts OnTimewarpADPressed");
            Game.Run(0.1f);
        }
        Assert.Contains(Game.Log, l => l.StartsWith("[AdMob] Show") && l.EndsWith("closed"));
    }
}
