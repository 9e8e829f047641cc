/*
 * Exercises rewarded ads through World.adsManager, its provider array and the AdsYomob provider,
 * checking both the game effects of a reward and the (state, result) pairs each observable emits.
 * Record turns a stream into a live list of "State Result" strings, so assertions made after later
 * calls see everything emitted since subscription. Some tests swap adsManager.ads or clear
 * AnalyticManager.Instance mid-test, and the analytics checks search the shared log text for
 * "[analytics]" lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Together;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>Rewarded ads and analytics.</summary>
public class AdsTests : GameTest {
    /// <summary>
    /// Subscribes at once and returns the list that the subscription keeps filling; each entry is
    /// the state, a space and the result, e.g. "Closed Rewarded".
    /// </summary>
    static List<string> Record(IObservable<UniRx.Tuple<AdsState, AdsResult>> ob) {
        var l = new List<string>();
        ob.Subscribe(t => l.Add(t.Item1 + " " + t.Item2));
        return l;
    }

    [Fact]
    public void AdButtonsRewardTheAdBoxDropsAWeaponAndTheAdDoorTakesTheNextLevelOnce() {
        Run("wait 4", "click AdsRotate", "click AdsDiamond");
        Assert.Equal(1, World.rotateAgain.rotateCount.Value);
        Assert.Equal(30, World.diamonds.prop.Value);
        Assert.DoesNotContain("AdsRotate", Host.Show().Split('\n').Single(l => l.StartsWith("buttons:")));
        // The TestAds debug button shows the end ad, whose reward the rotate button still takes.
        Run("click ShowAd1");
        Assert.Equal(2, World.rotateAgain.rotateCount.Value);
        StartGame();
        Run("fire on", "wait 3", "fire off", "goto AdsBox", "e", "wait 0.2");
        // Nothing has dropped 0.2 seconds after opening the ad box; the pistol is there by 0.7
        // seconds.
        Assert.DoesNotContain("PistolPickup", Host.Show());
        Run("wait 0.5");
        Assert.Contains("PistolPickup x1", Host.Show());
        Run("goto AdDoor", "e", "wait 6");
        Assert.Equal(1, World.levelModel.travelBossCount.Value);
        // Exactly one LevelComplete line shows the ad door advanced the level once, not again
        // during the 6-second wait.
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("[analytics] LevelComplete"));
    }

    [Fact]
    public void AnalyticsReportGameStartLevelStartCompleteAndFailOnDeath() {
        StartGame();
        Assert.Contains("[analytics] GameStart", log.ToString());
        Run("fire on", "wait 3", "fire off", "goto ExitDoor", "wait 2");
        Assert.Contains("[analytics] LevelComplete level_name=0_0", log.ToString());
        Assert.Contains("[analytics] LevelStart level_name=0_1", log.ToString());
        Run("wait 2");
        // A 1000-damage hit ends the run, so the fail and game-over events for level 0_1 are
        // logged within 0.1 seconds.
        Player.OnHit(1000);
        Run("wait 0.1");
        var s = log.ToString();
        Assert.Contains("[analytics] LevelFail level_name=0_1", s);
        Assert.Matches(@"\[analytics\] GameOver level_name=0_1 Lv=\d+ Wp_101=1", s);
    }

    [Fact]
    public void EachCallGoesToTheFirstReadyProviderElseTheFirst() {
        Assert.True(World.adsManager.IsReady(AdsType.AdBox));
        // ads[1] is the first ready provider here, so the manager's ShowAd reaches its stream.
        var noAds = World.adsManager.ads[1];
        var seen = Record(noAds.AdsStateResutOb(AdsType.AdBox));
        World.adsManager.ShowAd(AdsType.AdBox);
        Assert.Equal(new[] { "Closed Rewarded" }, seen);
        // With only AdsYomob, which is not ready for replayLevel, the call still goes to it as the
        // first provider, and it logs that it could not show.
        World.adsManager.ads = new AdsBase[] { World.adsYomob };
        Assert.False(World.adsManager.IsReady(AdsType.replayLevel));
        World.adsManager.ShowAd(AdsType.replayLevel);
        Assert.Contains("Scene YOUR_REPLAY_LEVEL_GP_SCENE_ID could not to show", log.ToString());
        // With no analytics in the scene, a listener from before any provider was ready hears the
        // one that shows.
        AnalyticManager.Instance = null;
        var late = World.adsManager.gameObject.AddComponent<LateAds>();
        World.adsManager.ads = new AdsBase[] { World.adsYomob, late };
        // Subscribed while no provider is ready; the manager's stream must still carry the events
        // of the provider that becomes ready later.
        var rewards = Record(World.adsManager.AdsStateResutOb(AdsType.AdBox));
        late.ready = true;
        World.adsManager.ShowAd(AdsType.AdBox);
        Assert.Equal(new[] { "Closed Rewarded" }, rewards);
    }

    class LateAds : NoAds {
        public bool ready;
        public override bool IsReady(AdsType adsType) => ready;
    }

    [Fact]
    public void OnlyTheTypeLastShownGetsTheEvents() {
        var box = Record(World.adsManager.AdsStateResutOb(AdsType.AdBox));
        var relive = Record(World.adsManager.AdsStateResutOb(AdsType.relive));
        // Only relive listeners hear a relive show; its Started is dropped because no result
        // exists yet.
        World.adsManager.ShowAd(AdsType.relive);
        Assert.Empty(box);
        Assert.Equal(new[] { "Closed Rewarded" }, relive);
        World.adsManager.ShowAd(AdsType.AdBox);
        // The box's Started pairs with the Rewarded left by the relive show, so the latest result
        // carries across ad types.
        Assert.Equal(new[] { "Started Rewarded", "Closed Rewarded" }, box);
        Assert.Single(relive);
    }

    [Fact]
    public void EachStatePairsWithTheLatestResult() {
        var unity = World.adsManager.ads[2];
        var seen = Record(unity.AdsStateResutOb(AdsType.end));
        unity.ShowAd(AdsType.end);
        unity.ShowAd(AdsType.end);
        // The first Started comes before any result and is dropped; the second pairs with the last reward.
        Assert.Equal(new[] { "Closed Rewarded", "Started Rewarded", "Closed Rewarded" }, seen);
    }

    [Fact]
    public void AdsYomobMapsTheSdkCallbacksAfterPreload() {
        var seen = Record(World.adsYomob.AdsStateResutOb(AdsType.AdBox));
        // The null-conditional call allows the callback to be unset before PreloadAd; even if it
        // is set, nothing may reach the stream yet.
        TGSDK.AdCloseCallback?.Invoke("early");
        Assert.Empty(seen);
        World.adsYomob.PreloadAd();
        // Ad a: show success gives Started, dropped since no result exists; reward success sets
        // Rewarded; close emits "Closed Rewarded". Ad b: show success pairs with that Rewarded,
        // reward failure sets Skip, close gives "Closed Skip". Ad c: show failure emits nothing
        // itself, and close gives "Closed Error".
        TGSDK.AdShowSuccessCallback("a");
        TGSDK.AdRewardSuccessCallback("a");
        TGSDK.AdCloseCallback("a");
        TGSDK.AdShowSuccessCallback("b");
        TGSDK.AdRewardFailedCallback("b");
        TGSDK.AdCloseCallback("b");
        TGSDK.AdShowFailedCallback("c");
        TGSDK.AdCloseCallback("c");
        Assert.Equal(new[] { "Closed Rewarded", "Started Rewarded", "Closed Skip", "Closed Error" }, seen);
    }
}
