using System.Linq;
using System;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>Issue 4: the player moves, dodge-jumps, shoots, takes hits, dies and levels up.</summary>
public class PlayerTests : GameTest {
    /// <summary>The knife enemy the first map places (15 units right of the born point).</summary>
    protected static EnemyController Target() =>
        EngineLoop.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyController>())
            .FirstOrDefault(e => e != null && e.cfg == World.knifeEnemy);

    static int OilOnMap() => EngineLoop.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<GoldOnMap>() != null && g.name.StartsWith("Oil"));

    [Fact]
    public void MoveAndDodgeJump() {
        StartGame();
        Run("move 1 0", "wait 1");
        float x = Player.transform.position.x;
        Assert.InRange(x, 4.5f, 5.5f);
        var hitBox = Player.GetComponent<BoxCollider2D>();
        Run("jump", "wait 0.1");
        Assert.False(hitBox.enabled);
        float dash = Player.transform.position.x - x;
        Assert.True(dash > 0.9f, "dash " + dash);
        Run("wait 0.5");
        Assert.True(hitBox.enabled);
        // Within jumpCoolTime a second jump does not dash.
        x = Player.transform.position.x;
        Run("jump", "wait 0.1");
        Assert.True(hitBox.enabled);
        Assert.InRange(Player.transform.position.x - x, 0.3f, 0.9f);
    }

    [Fact]
    public void EightDirectionSettingSnapsTheStickAndVehicleMapsRideTheMobileMotion() {
        StartGame();
        Run("move 1 0.3", "wait 0.1");
        Assert.NotEqual(0, World.moveAxis.prop.Value.y);
        Run("click pauseBtn", "click Setting", "toggle Dir8 on", "esc", "move 1 0.3", "wait 0.1");
        Assert.Equal(0, World.moveAxis.prop.Value.y, 3);
        Run("move 0 0");

        // The road map (MapCfg.playerMoveType OnMobile) switches the player to PlayerOnMobileControl.
        World.main.SwitchScene("Game", World.levelModel.levels[0].MapDoors[2].maps[0]);
        Run("wait 1");
        var mobile = Player.GetComponent<PlayerOnMobileControl>();
        Assert.True(mobile.enabled);
        Assert.False(Player.GetComponent<PlayerOnFootControl>().enabled);
        float x = Player.transform.position.x;
        Run("move 1 0", "wait 0.5");
        Assert.InRange(Player.transform.position.x - x, 0.8f * 0.5f * mobile.maxSpeed, 1.2f * 0.5f * mobile.maxSpeed);
        Run("jump", "wait 0.1");
        Assert.True(mobile.GetRigidbody2D().velocity.y > 0);
    }

    [Fact]
    public void ShootEnemyDown() {
        StartGame();
        var enemy = Target();
        Run("move 1 0", "wait 1", "move 0 0", "aim 1 0", "fire on", "wait 1.2");
        Assert.True(enemy.hp.Value < 20);
        Run("wait 3", "fire off");
        Assert.NotEqual(EnemyState.active, enemy.state.Value);
        Assert.False(enemy.gameObject.activeInHierarchy);
        Assert.Equal(3, OilOnMap()); // exp 25 in pieces of 10, 10, 5
    }

    [Fact]
    public void TakeHitsAndDie() {
        StartGame();
        Run("move 1 0", "wait 1", "move 0 0", "wait 8");
        Assert.True(Player.playerHP.Value < 100);
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        Run("wait 70");
        Assert.True(Player.playerHP.Value <= 0);
        Assert.Equal(GameState.EndLose, World.gameStatus.gameState.Value);
    }

    [Fact]
    public void LevelUpFromEnemyOil() {
        StartGame();
        // LevelUpTrigger pairs the level with its next value, so it plays from the second rise on.
        Player.cfgCtrl.playerExp.Value = 25;
        Assert.Equal(1, Player.cfgCtrl.playerLevel.Value);
        var fx = Player.transform.Find("Body/LevelUp/LevelUpEffect").gameObject;
        bool played = false;
        Observable.EveryUpdate().Subscribe(_ => played |= fx.activeSelf);
        Run("move 1 0", "wait 1", "move 0 0", "aim 1 0", "fire on", "wait 3", "fire off");
        Assert.False(played);
        Run("goto Oil");
        Assert.Equal(0, OilOnMap());
        Assert.Equal(50, Player.cfgCtrl.playerExp.Value);
        Assert.Equal(2, Player.cfgCtrl.playerLevel.Value);
        Assert.Equal(150, Player.playerMaxHP.Value);
        Assert.Equal(6f, Player.m_MoveSpeed);
        Assert.True(played);
    }

    [Fact]
    public void DamageIsStickEffectTimesBulletAndWeaponRatio() {
        StartGame();
        World.playerLevels.cfgs[0].bigAttackPossibility = 0;
        World.bulletCfg.damageRatio = 2;
        Player.weaponManager.AddWeapon(World.defaultWeapon, 2); // level 3: ratio 1 + 2 x 0.2
        var enemy = Target();
        Run("move 1 0", "wait 1", "move 0 0", "aim 1 0", "fire on", "fire off", "wait 1");
        Assert.Equal(20 - 5 * 2 * 1.4f, enemy.hp.Value, 3);
    }

    [Fact]
    public void CritsScaleByOnePlusBigAttack() {
        StartGame();
        var enemy = Target();
        World.playerLevels.cfgs[0].bigAttackPossibility = 1;
        enemy.OnAttacked(4, Player.playerItem);
        Assert.Equal(20 - 4 * 3, enemy.hp.Value, 3);
        World.playerLevels.cfgs[0].bigAttackPossibility = 0;
        enemy.OnAttacked(4, Player.playerItem);
        Assert.Equal(4, enemy.hp.Value, 3);
    }

    [Fact]
    public void WeaponRatioGrowsPerLevel() {
        StartGame();
        var w = World.defaultWeapon;
        Assert.Equal(1f, w.EffectRatio(0), 3);
        Assert.Equal(1f, w.EffectRatio(1), 3);
        Assert.Equal(1.4f, w.EffectRatio(3), 3);
        Player.weaponManager.AddWeapon(w, 2);
        Assert.Equal(3, Player.weaponManager.weapon.Value.num.Value);
    }

    [Fact]
    public void LevelStopsAtTheLastLevel() {
        StartGame();
        for (int i = 1; i <= 5; i++) Player.cfgCtrl.playerExp.Value = 1000 * i;
        Assert.Equal(2, Player.cfgCtrl.playerLevel.Value);
        Assert.Equal(150, Player.playerMaxHP.Value);
        Assert.Equal(6f, Player.m_MoveSpeed);
        Assert.True(Player.cfgCtrl.fullLevel.Value);
        Assert.Contains("LvText=\"Max\"", Run("show"));
    }
}
