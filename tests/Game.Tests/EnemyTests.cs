/*
 * Drives the game through the host's typed commands to check enemies: how many spawn, how they
 * hurt the player and drop oil, each boss's intro, attacks, death and outro, the weighted pick of
 * boss attacks, move states that follow the player's distance, and pooling on death and on
 * restart. Each test begins with StartGame, which leaves the player InLevel on the first map, and
 * some then switch maps with Enter. The static helpers scan EngineLoop.AllObjects for active
 * objects, so they must be called again after time passes. Three tests change shared config
 * objects in World before or during play.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

/// <summary>Enemies and the three bosses.</summary>
public class EnemyTests : GameTest {
    /// <summary>
    /// Builds a fresh list on each call, with inactive enemies left out, so an enemy sent back to
    /// the pool no longer counts.
    /// </summary>
    static List<EnemyController> Enemies() =>
        EngineLoop.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyController>()).Where(e => e != null).ToList();

    /// <summary>
    /// Counts active EnemyBullet objects, which shows whether a boss is still firing.
    /// </summary>
    static int BulletsFlying() => EngineLoop.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<EnemyBullet>() != null);

    /// <summary>
    /// Only GoldOnMap objects whose names start with "Oil" are counted.
    /// </summary>
    static int OilOnMap() => EngineLoop.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<GoldOnMap>() != null && g.name.StartsWith("Oil"));

    /// <summary>Loads a map into the Game scene as the level flow does.</summary>
    void Enter(MapManager map) {
        MainManager.Instance.SwitchScene("Game", map);
        // Advances the clock half a second so the new map is in place before the caller inspects
        // it.
        Run("wait 0.5");
    }

    [Fact]
    public void SwarmEnemiesHurtThePlayerAndDropOil() {
        StartGame();
        Enter(World.swarmMap);
        var enemies = Enemies();
        Assert.Equal(4, enemies.Count); // one on each SwarmDifficulty cell
        Assert.Contains(enemies, e => e.cfg == World.gunEnemy);
        Assert.Contains(enemies, e => e.cfg == World.knifeEnemy);
        Assert.Contains("enemies: ", Run("show"));
        // The player does not fire for three seconds, so the enemies must have hurt the player
        // from 100 HP.
        Run("wait 3");
        Assert.True(Player.playerHP.Value < 100);
        // Three seconds of fire kill at least one enemy, leaving fewer than four and some oil on
        // the map.
        Run("fire on", "wait 3");
        Assert.True(Enemies().Count < 4);
        Assert.True(OilOnMap() > 0);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void BossIntroAttacksDeathAndOutro(int n) {
        StartGame();
        // n picks the map: 1 gives boss1Map and 3 gives boss3Map.
        Enter(new[] { World.boss1Map, World.boss2Map, World.boss3Map }[n - 1]);
        var show = Run("show");
        Assert.Contains("state: Pause", show);
        Assert.Contains("timeline Boss" + n + " Intro", show);
        Assert.DoesNotContain("enemies:", show); // hidden while the intro plays
        Run("wait 2");
        // Two seconds later the intro is over, and Single fails unless exactly one boss is active.
        var boss = Enemies().Single(e => e.cfg.isBoss);
        Assert.Contains("BossHpText=\"100/100\"", Run("show"));
        bool attacked = false;
        // Polls up to 16 times, half a second apart (8 s), and accepts any sign of an attack:
        // lower player HP, enemy bullets or bombs in the show text, or minions making more than
        // one enemy.
        for (int i = 0; i < 16 && !attacked; i++) {
            show = Run("wait 0.5", "show");
            attacked = Player.playerHP.Value < 100 || show.Contains("enemy bullets") || show.Contains("bombs") || Enemies().Count > 1;
        }
        Assert.True(attacked);
        // Exp is read before the kill so that the gain can be checked as exactly 30.
        int exp = Player.cfgCtrl.playerExp.Value;
        Run("fire on");
        // Fires for at most 30 half-second waits (15 s) until the boss's hp reaches zero.
        for (int i = 0; i < 30 && boss.hp.Value > 0; i++) Run("wait 0.5");
        // Fire stops first, and after 1.2 s the state is EndWin with the boss's outro timeline
        // playing.
        show = Run("fire off", "wait 1.2", "show");
        Assert.Contains("state: EndWin", show);
        Assert.Contains("timeline Boss" + n + " Outro", show);
        Run("wait 2.2");
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        Assert.Equal(exp + 30, Player.cfgCtrl.playerExp.Value);
        // The boss's drop lies where it died, or the player already stands on it.
        Assert.True(Host.FindObject("ShotgunPickup") != null || Player.weaponManager.weaponList.Any(w => w.cfg == World.secondWeapon));
    }

    // Rule: Boss 2's fan and its run-and-hit each reach a player who stands still.
    [Fact]
    public void Boss2sOwnAttacksHitAStandingPlayer() {
        // The test edits the config object itself, so the boss spawned later uses these weights.
        var gun = (Boss2GunCfg)World.boss2Cfg.weaponCfg;
        gun.attack2weight = 0;   // no minions
        StartGame();
        Enter(World.boss2Map);
        Run("wait 2");
        // Two rounds: first the fan alone (attack1weight 1, attackgoweight 0), then the
        // run-and-hit alone (0, 1).
        foreach (var (fan, go) in new[] { (1, 0), (0, 1) }) {
            gun.attack1weight = fan;
            gun.attackgoweight = go;
            Run("wait 5");   // the last fan's bullets are gone
            // HP is refilled so that any drop below max comes from the attack under test.
            Player.playerHP.Value = Player.playerMaxHP.Value;
            // Waits up to 40 half-seconds (20 s) for the first hit.
            for (int i = 0; i < 40 && Player.playerHP.Value == Player.playerMaxHP.Value; i++) Run("wait 0.5");
            Assert.True(Player.playerHP.Value < Player.playerMaxHP.Value, "fan " + fan + ", run-and-hit " + go);
        }
    }

    [Fact]
    public void MoveStateFollowsPlayerDistance() {
        StartGame();
        // Single fails unless the first map holds exactly one enemy.
        var move = Enemies().Single().GetComponent<EnemyMove>();
        var seen = new List<MoveState>();
        // Adds a state only when it differs from the last one seen, so seen lists distinct states
        // in order.
        move.stateStream.Subscribe(s => { if (seen.LastOrDefault() != s) seen.Add(s); });
        Assert.Same(World.stopState, move.stateStream.Value); // 15 away: beyond the chase's 12
        // One second of moving right brings the player into chase range, then eight seconds
        // standing still must take the enemy from chase to circle.
        Run("move 1 0", "wait 1", "move 0 0", "wait 8");
        Assert.Equal(new MoveState[] { World.stopState, World.knifeChase, World.knifeCircle }, seen.Take(3));
    }

    [Fact]
    public void BossAttackIsAWeightedPick() {
        StartGame();
        Enter(World.boss1Map);
        Run("wait 2");
        var boss = Enemies().Single(e => e.cfg.isBoss);
        var gun = boss.GetComponent<EnemyWeapon>();
        var slam = boss.GetComponent<PlayableDirector>();
        // Attack 1 gets all the weight, so each of the five direct Fire calls plays the animator's
        // attack state and leaves the slam timeline paused.
        var cfg = (Boss1GunCfg)World.boss1Cfg.weaponCfg;
        cfg.attack1weight = 1;
        cfg.attack2weight = 0;
        for (int i = 0; i < 5; i++) cfg.Fire(gun);
        Run("wait 0.05");
        Assert.Equal("Base Layer.attack", gun.anim.currentStateName);
        Assert.Equal(PlayState.Paused, slam.state);
        cfg.attack1weight = 0;
        cfg.attack2weight = 1;
        // Once the weights are swapped, a single Fire starts the slam timeline at once, with no
        // wait.
        cfg.Fire(gun);
        Assert.Equal(PlayState.Playing, slam.state);
        // Killed with both attacks under way, it fires nothing more.
        boss.OnAttacked(1000, Player.playerItem);
        Run("wait 0.1");
        // Bullets in flight are counted 0.1 s after the death, and the count must not grow over
        // the next 2 s.
        int bullets = BulletsFlying();
        Run("wait 2");
        Assert.True(BulletsFlying() <= bullets);
    }

    [Fact]
    public void SecondLethalHitDropsNothingMore() {
        StartGame();
        var enemy = Enemies().Single();
        // The first 100 kills the enemy. The second hit lands on a dead enemy and must add no oil,
        // so the first kill's three pieces stay the only ones.
        enemy.OnAttacked(100, Player.playerItem);
        enemy.OnAttacked(100, Player.playerItem);
        Assert.Equal(EnemyState.dead, enemy.state.Value);
        Assert.Equal(3, OilOnMap());
        // Within half a second the dead enemy goes back to the pool and is deactivated.
        Run("wait 0.5");
        Assert.Equal(EnemyState.InPool, enemy.state.Value);
        Assert.False(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void RestartReturnsEnemiesToThePool() {
        World.knifeEnemy.preloadNum = 1;   // the next game rents the same one
        StartGame();
        var enemy = Enemies().Single();
        // Keeps the stream from before the restart, so the end of the test can show it was left
        // behind.
        var oldState = enemy.GetComponent<EnemyMove>().stateStream;
        Assert.NotNull(enemy.GetComponentInParent<MapManager>());
        // Setting Restart directly pools the enemy at once: InPool, inactive and no longer under
        // any MapManager.
        World.gameStatus.gameState.Value = GameState.Restart;
        Assert.Equal(EnemyState.InPool, enemy.state.Value);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Null(enemy.GetComponentInParent<MapManager>());
        // Only its new move state follows the player.
        Run("wait 2", "click Start", "wait 2");
        Assert.Same(enemy, Enemies().Single());
        Run("move 1 0", "wait 1", "move 0 0", "wait 2");
        Assert.Same(World.knifeChase, enemy.GetComponent<EnemyMove>().stateStream.Value);
        // The old stream stays at stopState while the new one has switched to knifeChase.
        Assert.Same(World.stopState, oldState.Value);
    }
}
