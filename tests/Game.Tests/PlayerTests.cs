/*
 * Plays a new game through the text command driver and checks the player against timings and
 * config values held in World. The driver takes move, jump, aim, fire, wait, goto and show.
 * Several tests edit shared config before acting, so their expected numbers depend on those edits.
 * These include the first player level's bigAttackPossibility and the bullet damageRatio.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>The player moves, dodge-jumps, shoots, takes hits, dies and levels up.</summary>
public class PlayerTests : GameTest {
    /// <summary>The knife enemy the first map places (15 units right of the born point).</summary>
    static EnemyController Target() =>
        EngineLoop.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyController>())
            .FirstOrDefault(e => e != null && e.cfg == World.knifeEnemy);

    [Fact]
    public void MoveDodgeEightDirectionsAndTheVehicle() {
        StartGame();
        Run("move 1 0", "wait 1");
        float x = Player.transform.position.x;
        Assert.InRange(x, 4.5f, 5.5f);
        var hitBox = Player.GetComponent<BoxCollider2D>();
        Run("jump", "wait 0.1");
        Assert.Contains("fight: player Jump", Run("show"));
        // The dodge jump turns the hit box off for the dash, and after the further 0.5 s it is on
        // again.
        Assert.False(hitBox.enabled);
        Assert.True(Player.transform.position.x - x > 0.9f);
        Run("wait 0.5");
        Assert.True(hitBox.enabled);
        // Within jumpCoolTime a second jump does not dash.
        x = Player.transform.position.x;
        Run("jump", "wait 0.1");
        Assert.True(hitBox.enabled);
        // Only walking happens here, so 0.1 s covers less than the 0.9 a dash gives.
        Assert.InRange(Player.transform.position.x - x, 0.3f, 0.9f);

        Run("click pauseBtn", "click Setting", "toggle Dir8 on", "esc", "move 1 0.3", "wait 0.1");
        // With Dir8 on, the stick (1, 0.3) is expected to snap onto the x axis at its full length,
        // about 1.044, with y at 0.
        Assert.Equal(new Vector2(1, 0.3f).magnitude, World.moveAxis.prop.Value.x, 3);
        Assert.Equal(0, World.moveAxis.prop.Value.y, 3);
        Run("move 0 0");

        // The road map (MapCfg.playerMoveType OnMobile) switches the player to PlayerOnMobileControl.
        World.main.SwitchScene("Game", World.levelModel.levels[0].MapDoors[2].maps[0]);
        Run("wait 1");
        var mobile = Player.GetComponent<PlayerOnMobileControl>();
        Assert.True(mobile.enabled);
        Assert.False(Player.GetComponent<PlayerOnFootControl>().enabled);
        x = Player.transform.position.x;
        Run("move 1 0", "wait 0.5");
        // Half a second at move 1 0 must cover 40 to 60 percent of maxSpeed.
        Assert.InRange(Player.transform.position.x - x, 0.4f * mobile.maxSpeed, 0.6f * mobile.maxSpeed);
        // A jump rises, falls back onto the road, stays there and can be made again.
        Run("move 0 0");
        float road = Player.transform.position.y;
        for (int jump = 0; jump < 2; jump++) {
            Run("jump", "wait 0.2");
            Assert.True(Player.transform.position.y > road + 0.5f);
            Run("wait 1.5");
            Assert.Equal(road, Player.transform.position.y, 2);
        }
    }

    [Fact]
    public void ShootTurnsToTheEnemyAndBringsItDown() {
        StartGame();
        var enemy = Target();
        // Aimed up: auto focus turns the shots to the enemy on the right once it is within focusRadius.
        Run("move 1 0", "wait 1", "move 0 0", "aim 0 1", "fire on", "wait 2");
        // The knife enemy starts at 20 hp, so any lower value shows that shots reached it while
        // aiming up.
        Assert.True(enemy.hp.Value < 20);
        Run("wait 2", "fire off");
        Assert.NotEqual(EnemyState.active, enemy.state.Value);
        Run("wait 1.5");
        // The extra 1.5 s lets bullets still in flight go, so show lists no player bullets.
        Assert.DoesNotContain("player bullets", Run("show"));
    }

    [Fact]
    public void TakeHitsRegenerateAndDie() {
        StartGame();
        var body = Player.transform.Find("Body").GetComponent<Animator>();
        bool hitAnim = false, healed = false;
        float last = Player.playerHP.Value;
        // Both are sampled every frame because the Hit state and a heal tick are brief. The flags
        // stay true once seen.
        Observable.EveryUpdate().Subscribe(_ => {
            hitAnim |= body.currentStateName == "Base Layer.Hit";
            healed |= Player.playerHP.Value > last;
            last = Player.playerHP.Value;
        });
        Run("move 1 0", "wait 1", "move 0 0", "wait 8");
        Assert.True(Player.playerHP.Value < 100);
        Assert.True(hitAnim);
        Assert.True(healed);
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        // A further 70 s next to the enemy must let its hits outpace regeneration and kill the
        // player.
        Run("wait 70");
        Assert.True(Player.playerHP.Value <= 0);
        Assert.False(Player.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal(GameState.EndLose, World.gameStatus.gameState.Value);
    }

    [Fact]
    public void EnemyOilRaisesTheLevelAndTheStats() {
        StartGame();
        Run("move 1 0", "wait 1", "move 0 0", "aim 1 0", "fire on", "wait 3", "fire off", "goto Oil", "wait 0.1");
        var show = Run("show");
        // Killing the enemy and walking to its Oil gives exp 25, which reaches level 1. This
        // raises max hp to 120 and move speed to 5.5.
        Assert.Contains("hp 100/120 money 0 level 1 exp 25", show);
        Assert.Contains("fight: level up", show);
        Assert.Equal(5.5f, Player.m_MoveSpeed);
    }

    [Fact]
    public void DamageIsStickEffectTimesBulletAndWeaponRatio() {
        StartGame();
        World.playerLevels.cfgs[0].bigAttackPossibility = 0;
        World.bulletCfg.damageRatio = 2;
        Player.weaponManager.AddWeapon(World.defaultWeapon, 2); // level 3: ratio 1 + 2 x 0.2
        var enemy = Target();
        Run("move 1 0", "wait 1", "move 0 0", "aim 1 0", "fire on", "fire off", "wait 1");
        // The expected loss is 5 × 2 × 1.4 = 14, leaving 6. The 2 is the damageRatio set above,
        // and crits are off.
        Assert.Equal(20 - 5 * 2 * 1.4f, enemy.hp.Value, 3);
    }

    [Fact]
    public void CritsScaleByOnePlusBigAttack() {
        StartGame();
        var enemy = Target();
        World.playerLevels.cfgs[0].bigAttackPossibility = 1;
        enemy.OnAttacked(4, Player.playerItem);
        // With crits certain, 4 damage is tripled to 12, leaving 8. With crits off, the next 4
        // leaves 4.
        Assert.Equal(20 - 4 * 3, enemy.hp.Value, 3);
        World.playerLevels.cfgs[0].bigAttackPossibility = 0;
        enemy.OnAttacked(4, Player.playerItem);
        Assert.Equal(4, enemy.hp.Value, 3);
    }

    [Fact]
    public void LevelStopsAtTheLastLevel() {
        StartGame();
        // Exp is pushed to 1000, 2000 up to 5000, yet the level stays at 2, the last one, with 150
        // hp and speed 6.
        for (int i = 1; i <= 5; i++) Player.cfgCtrl.playerExp.Value = 1000 * i;
        Assert.Equal(2, Player.cfgCtrl.playerLevel.Value);
        Assert.Equal(150, Player.playerMaxHP.Value);
        Assert.Equal(6f, Player.m_MoveSpeed);
        Assert.Contains("LvText=\"Max\"", Run("show"));
    }
}
