// The host's enemies: a gun enemy and a knife enemy (cfgs, prefabs, move states, bullet), the target
// enemy on the first map, the swarm map (EnemySpawn on GridInformation cells) and one boss map for
// each boss with its intro/outro timelines and arena corners; and the fight's `show` line.
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Tilemaps;

public static partial class World {
    /// <summary>Every enemy type (the enemy book lists them).</summary>
    public static readonly List<EnemyCfg> enemyCfgs = new List<EnemyCfg>();
    /// <summary>
    /// Filled by BuildEnemyAssets and BossAssets. BossMaps reads the three boss cfgs, so it must
    /// run after BossAssets.
    /// </summary>
    public static EnemyCfg gunEnemy, knifeEnemy, boss1Cfg, boss2Cfg, boss3Cfg;
    public static EnemyBulletCfg enemyBulletCfg;
    public static EnemyBullet enemyBulletPrefab;
    public static ChaseMoveState knifeChase;
    public static CircleMoveState knifeCircle;
    public static StopMoveState stopState;
    /// <summary>
    /// The arena corners are filled only by the PositionMark objects on Boss1's map; Boss1GunCfg
    /// reads them.
    /// </summary>
    public static PositionValue bossPos, arenaTopLeft, arenaBottomRight;
    public static MapManager swarmMap, boss1Map, boss2Map, boss3Map;

    /// <summary>
    /// The last timeline pushed on startShow and the Time.time it arrived; ShowFight uses both to
    /// tell whether it is still playing.
    /// </summary>
    static PlayableAsset lastShow;
    static float lastShowTime;

    /// <summary>Keeps a PositionValue on this object's position (the boss arena corners).</summary>
    public class PositionMark : MonoBehaviour {
        public PositionValue value;
        /// <summary>
        /// Runs on every enable, not only the first, so the value is set again whenever a corner
        /// object becomes active.
        /// </summary>
        void OnEnable() { value.Init(gameObject); }
    }

    /// <summary>
    /// Clears enemyCfgs first, so building again does not list each type twice. The move states,
    /// bullet prefab and weapon cfgs come before the EnemyType calls that use them. BossAssets
    /// comes last, because Boss2's minion cfg is knifeEnemy.
    /// </summary>
    static partial void BuildEnemyAssets() {
        enemyCfgs.Clear();
        bossMaxHp = Asset<FloatValue>("bossMaxHp"); // declared by the UI part (its BossHpUI reads it)
        bossPos = Asset<PositionValue>("bossPos");
        arenaTopLeft = Asset<PositionValue>("arenaTopLeft");
        arenaBottomRight = Asset<PositionValue>("arenaBottomRight");
        // Cleared so a timeline from a world built earlier is not reported.
        lastShow = null;
        startShow.prop.Subscribe(t => { lastShow = t; lastShowTime = Time.time; });
        showLines.Add(ShowFight);

        // Enemy move cfg: speed 1.5 and updateFrame 3, and the enemy stops moving when hit.
        var move = MoveCfg("EnemyMoveCfg", 1.5f, 3, true);
        // Gun enemies use a minimum distance and circle range of 3; knife enemies get 1, so they
        // come close enough to stab.
        var gunChase = Chase("GunChase", 3);
        var gunCircle = Circle("GunCircle", 3);
        knifeChase = Chase("KnifeChase", 1);
        knifeCircle = Circle("KnifeCircle", 1);
        stopState = Asset<StopMoveState>("Stop");

        enemyBulletCfg = Asset<EnemyBulletCfg>("EnemyBulletCfg");
        // Every enemy and boss bullet shares this cfg: 5 damage at speed 8.
        enemyBulletCfg.damage = 5;
        enemyBulletCfg.speed = 8;
        enemyBulletCfg.shotEffectPrefab = Effect("EnemyBulletHit");
        var bgo = Go("EnemyBullet");
        bgo.layer = LayerMask.NameToLayer("EnemyBullet");
        enemyBulletPrefab = bgo.AddComponent<EnemyBullet>();
        enemyBulletPrefab.cfg = enemyBulletCfg;
        enemyBulletPrefab.rb = Body(bgo);
        bgo.AddComponent<CircleCollider2D>().radius = 0.15f;
        bgo.AddComponent<SpriteRenderer>().sprite = Blank("enemy bullet");
        Prefab(enemyBulletPrefab);

        var gun = Asset<EnemyGunCfg>("EnemyGunCfg");
        gun.gameStatus = gameStatus;
        gun.bulletCfg = enemyBulletCfg;
        gun.bulletPrefab = enemyBulletPrefab;
        gun.attackSound = Clip("enemy shot");
        // Gun and knife enemies both attack at most once every 1.2 s.
        gun.attackCoolTime = 1.2f;
        var knife = Asset<EnemyKnifeCfg>("EnemyKnifeCfg");
        knife.gameStatus = gameStatus;
        knife.damage = 5;
        knife.attackCoolTime = 1.2f;
        knife.attackSound = Clip("knife");
        // The knife's hit only checks objects that this filter built for "Player" selects.
        knife.filter2D = Filter("Player");

        // Gun enemy: 30 hp, 30 exp. Knife enemy: 20 hp, 25 exp. The prefab's states are listed in
        // the order chase, circle, stop.
        gunEnemy = EnemyType("GunEnemy", 30, 30, gun, move, Enemy<EnemyController>("GunEnemy", gunChase, gunCircle, stopState));
        knifeEnemy = EnemyType("KnifeEnemy", 20, 25, knife, move, Enemy<EnemyController>("KnifeEnemy", knifeChase, knifeCircle, stopState));
        BossAssets();
    }

    /// <summary>The fight as a player sees it: the player's jump/hit/dead state and level-up effect, the
    /// bullets and bombs in flight, and the timeline that plays.</summary>
    static string ShowFight() {
        var parts = new List<string>();
        var mp = MainPlayer.Instance;
        if (mp != null && mp.gameObject.activeInHierarchy) {
            // Strips the "Base Layer." prefix, so "Base Layer.Hit" shows as "player Hit". Idle is
            // left out.
            var state = mp.transform.Find("Body").GetComponent<Animator>().currentStateName.Replace("Base Layer.", "");
            if (state != "Idle") parts.Add("player " + state);
            if (mp.transform.Find("Body/LevelUp/LevelUpEffect").gameObject.activeSelf) parts.Add("level up");
        }
        // A local helper that counts active objects carrying a component T.
        int Count<T>() where T : Component => EngineLoop.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<T>() != null);
        int n;
        if ((n = Count<PlayerBulletBase>()) > 0) parts.Add("player bullets " + n);
        if ((n = Count<EnemyBullet>()) > 0) parts.Add("enemy bullets " + n);
        if ((n = Count<Boss3Attack1bullet>()) > 0) parts.Add("bombs " + n);
        // A timeline is listed while less than its duration has passed since it was pushed. One
        // pushed at 10.0 with a duration of 2 is shown until 12.0.
        if (lastShow != null && Time.time - lastShowTime < lastShow.duration)
            parts.Add("timeline " + lastShow.name);
        return parts.Count == 0 ? "" : "fight: " + string.Join(" | ", parts);
    }

    /// <summary>
    /// frozenTime is the same 0.3 for every move cfg; speed, updateFrame and stop-when-hit come
    /// from the caller.
    /// </summary>
    static EnemyMoveCfg MoveCfg(string name, float speed, int updateFrame, bool stopWhenHit) {
        var m = Asset<EnemyMoveCfg>(name);
        m.playerGrp = playerGrp;
        m.gameStatus = gameStatus;
        m.moveSpeed = speed;
        m.frozenTime = 0.3f;
        m.updateFrame = updateFrame;
        m.isStopMoveWhenBeHit = stopWhenHit;
        return m;
    }

    static ChaseMoveState Chase(string name, float min) {
        var s = Asset<ChaseMoveState>(name);
        s.minDistance = min;
        // Every chase state has maxDistance 12; only minDistance comes from the caller.
        s.maxDistance = 12;
        return s;
    }

    static CircleMoveState Circle(string name, float max) {
        var s = Asset<CircleMoveState>(name);
        s.maxDistance = max;
        return s;
    }

    /// <summary>
    /// Links cfg and prefab both ways. Bosses preload 1 instance and other enemies 3. Each call
    /// appends to enemyCfgs, so the list order is GunEnemy, KnifeEnemy, Boss1, Boss2, Boss3.
    /// </summary>
    static EnemyCfg EnemyType(string name, int hp, int exp, EnemyWeaponCfg weapon, EnemyMoveCfg move, EnemyController prefab, bool boss = false) {
        var c = Asset<EnemyCfg>(name);
        c.prefab = prefab;
        prefab.cfg = c;
        c.hp = hp;
        c.exp = exp;
        c.weaponCfg = weapon;
        c.moveCfg = move;
        c.oneOil = oil;
        c.hurtTextPrefab = hurtTextPrefab;
        // The death effect and the icon are named after the type, e.g. "GunEnemy Death" and
        // "GunEnemy Icon".
        c.deathPrefab = Effect(name + " Death");
        c.isBoss = boss;
        c.preloadNum = boss ? 1 : 3;
        c.nameKey = name;
        c.descKey = name + "_desc";
        var icon = Go(name + " Icon");
        icon.AddComponent<SpriteRenderer>().sprite = Blank(name);
        EngineLoop.MakePrefab(icon);
        c.iconPrefab = icon;
        enemyCfgs.Add(c);
        return c;
    }

    /// <summary>An enemy prefab: body on layer Enemy, move, weapon with its fire point, flash and the attack animation.</summary>
    static T Enemy<T>(string name, params MoveState[] states) where T : EnemyController {
        var go = Go(name);
        go.layer = LayerMask.NameToLayer("Enemy");
        Body(go);
        Box(go, 0.8f, 0.8f);
        var ec = go.AddComponent<T>();
        var move = go.AddComponent<EnemyMove>();
        move.states = states;
        // Enemies react to player bullets and walls through these two masks.
        move.bulletMask = LayerMask.GetMask("PlayerBullet");
        move.wallMask = LayerMask.GetMask("Wall");
        var weapon = go.AddComponent<EnemyWeapon>();
        weapon.aSource = go.AddComponent<AudioSource>();
        // BossBody later looks up this child by the name "Body", so renaming it here breaks the
        // boss setup.
        var body = Go("Body", go.transform);
        body.AddComponent<SpriteRenderer>().sprite = Blank(name);
        body.AddComponent<EnemyFlash>();
        var pivot = Go("Gun", go.transform);
        weapon.weapon = pivot.transform;
        weapon.firePoint = Go("FirePoint", pivot.transform).transform;
        // The fire point sits 0.6 units out along the gun pivot's local x axis.
        weapon.firePoint.localPosition = new Vector3(0.6f, 0, 0);
        // An exact type test: gun and knife enemies get this Animator, while subclasses such as
        // BossControl do not; bosses get theirs from BossBody.
        if (typeof(T) == typeof(EnemyController)) {
            // The knife's hit lands on the attack clip's event, sent to this object (EnemyWeapon.AnimRealAttack).
            var anim = go.AddComponent<Animator>();
            // A 0.4 s attack state with its hit event at 0.2 s, and a zero-length hit state.
            anim.AddState("attack", "Base Layer.Attack", 0.4f, new AnimationEvent { functionName = "AnimRealAttack", time = 0.2f });
            anim.AddState("behit", "Base Layer.Hit", 0);
            weapon.anim = anim;
        }
        return Prefab(ec);
    }

    static partial void FirstMapEnemies(MapManager map) {
        // A knife enemy beyond its chase range from the born point: it comes once the player is within 12.
        SpawnPt(map, "TargetEnemy", knifeEnemy, 16.5f, 6.5f);
    }

    /// <summary>
    /// The position is local to the map, so a map placed elsewhere moves its spawn points with it.
    /// </summary>
    static EnemySpawnPt SpawnPt(MapManager map, string name, EnemyCfg cfg, float x, float y) {
        var pt = Go(name, map.transform).AddComponent<EnemySpawnPt>();
        pt.transform.localPosition = new Vector3(x, y, 0);
        pt.enemy = cfg;
        return pt;
    }

    /// <summary>Chapter 2's first map: EnemySpawn puts gun or knife enemies on the cells marked SwarmDifficulty.</summary>
    static MapManager SwarmMap() {
        // An outside map 14 by 10 cells, with the exit at (13.5, 5.5).
        var map = NewMap("Map 2-1", MapType.Outside, 14, 10);
        var info = map.gameObject.AddComponent<GridInformation>();
        // Marks four cells with SwarmDifficulty 1; EnemySpawn picks its spawn cells from these.
        foreach (var c in new[] { new Vector3Int(6, 2, 0), new Vector3Int(9, 7, 0), new Vector3Int(11, 4, 0), new Vector3Int(7, 8, 0) })
            info.SetPositionProperty(c, EnemySpawn.k_SwarmDifficultyProperty, 1);
        var spawn = Go("EnemySpawn", map.transform).AddComponent<EnemySpawn>();
        spawn.levelList = playerLevels;
        spawn.cfgs = new[] { gunEnemy, knifeEnemy };
        spawn.localPlayer = localPlayer;
        ExitDoor(map, 13.5f, 5.5f);
        // Stores the prefab in swarmMap as well as returning it.
        return swarmMap = Prefab(map);
    }

    // ---------------- bosses ----------------

    static Boss1GunCfg boss1Gun;
    static Boss2GunCfg boss2Gun;
    static Boss3GunCfg boss3Gun;

    /// <summary>
    /// Each shake gets its own NoiseSettings asset with a single position noise entry, amplitude 1
    /// and frequency 2 on both X and Y.
    /// </summary>
    static CameraShakeValue Shake(string name) {
        var s = Asset<CameraShakeValue>(name);
        s.shakeSignal = shakeSignal;
        s.noiseSettings = Asset<NoiseSettings>(name + " noise");
        s.noiseSettings.PositionNoise = new NoiseSettings.TransformNoiseParams[1];
        s.noiseSettings.PositionNoise[0].X = new NoiseSettings.NoiseParams { Amplitude = 1, Frequency = 2 };
        s.noiseSettings.PositionNoise[0].Y = new NoiseSettings.NoiseParams { Amplitude = 1, Frequency = 2 };
        s.RunTimeNoise = shakeNoise;
        return s;
    }

    /// <summary>
    /// The timeline gets two bindings, one per track name, each pointing at an asset named
    /// "&lt;timeline&gt; &lt;track&gt;", e.g. "Boss1 Intro Cinemachine Track".
    /// </summary>
    static PlayableAsset Timeline(string name, float duration) {
        var t = Asset<PlayableAsset>(name);
        t.duration = duration;
        foreach (var track in new[] { "Activation Track Black", "Cinemachine Track" })
            t.bindings.Add(new PlayableBinding { streamName = track, sourceObject = Asset<PlayableAsset>(name + " " + track) });
        return t;
    }

    static void BossAssets() {
        // Bosses move at speed 1, update every 20 frames, and keep moving when hit. They chase to
        // within 4 units.
        var bossMove = MoveCfg("BossMoveCfg", 1, 20, false);
        var bossChase = Chase("BossChase", 4);
        var filter = Filter("Player");

        boss1Gun = Asset<Boss1GunCfg>("Boss1GunCfg");
        boss1Gun.bulletPrefab = enemyBulletPrefab;
        // Boss1's landing hit does 20 damage. Its arena corners come from the shared
        // PositionValues, which only Boss1's map sets.
        boss1Gun.landDamage = 20;
        boss1Gun.bossAttack1Shake = Shake("Boss1Attack1Shake");
        boss1Gun.bossAttack2Shake = Shake("Boss1Attack2Shake");
        boss1Gun.attack2Sound = Clip("boss1 slam");
        boss1Gun.topLeft = arenaTopLeft;
        boss1Gun.bottomRight = arenaBottomRight;
        boss1Gun.filter2D = filter;

        boss2Gun = Asset<Boss2GunCfg>("Boss2GunCfg");
        boss2Gun.bulletPrefab = enemyBulletPrefab;
        boss2Gun.miniCfg = knifeEnemy;
        // A fan of 3 shots spaced 360 / 4 degrees, so the middle one goes at the player; 4 minions.
        boss2Gun.attack1bulletNum = 3;
        // Boss2 hits for 10 damage within a range of 2.
        boss2Gun.attack2bulletNum = 4;
        boss2Gun.damage = 10;
        boss2Gun.hitRange = 2;
        boss2Gun.bossAttack1Shake = Shake("Boss2Attack1Shake");
        boss2Gun.bossAttack2Shake = Shake("Boss2Attack2Shake");
        boss2Gun.filter2D = filter;

        boss3Gun = Asset<Boss3GunCfg>("Boss3GunCfg");
        boss3Gun.bulletPrefab = enemyBulletPrefab;
        // Boss3's landing does 15 damage; each bomb does 10 within a radius of 1.2.
        boss3Gun.landDamage = 15;
        boss3Gun.bombDamage = 10;
        boss3Gun.bombRadius = 1.2f;
        boss3Gun.attack1bulletNum = 3;
        boss3Gun.attack2Sound = Clip("boss3 slam");
        boss3Gun.bossAttack2Shake = Shake("Boss3Attack2Shake");
        boss3Gun.filter2D = filter;
        boss3Gun.playerGrp = playerGrp;
        // The bomb animation runs 0.8 s: damage on OnAttack at 0.6 s and cleanup on OnEnd at 0.8
        // s. AutoPlay starts it without a trigger.
        var bomb = Go("Boss3Bomb");
        boss3Gun.bombPrefab = bomb.AddComponent<Boss3Attack1bullet>();
        boss3Gun.bombPrefab.filter2D = filter;
        bomb.AddComponent<SpriteRenderer>().sprite = Blank("bomb");
        bomb.AddComponent<Animator>().AddState("play", "Base Layer.Bomb", 0.8f,
            new AnimationEvent { functionName = "OnAttack", time = 0.6f }, new AnimationEvent { functionName = "OnEnd", time = 0.8f });
        bomb.AddComponent<AutoPlay>();
        Prefab(boss3Gun.bombPrefab);

        // Runs after all three boss guns exist: a 3 s cooldown, the shared bullet cfg, and a shot
        // clip named "<cfg name> shot".
        foreach (EnemyWeaponCfg g in new EnemyWeaponCfg[] { boss1Gun, boss2Gun, boss3Gun }) {
            g.gameStatus = gameStatus;
            g.bulletCfg = enemyBulletCfg;
            g.attackCoolTime = 3;
            g.attackSound = Clip(g.name + " shot");
        }

        // Boss1 has no circle state: it chases and stops.
        var b1 = Enemy<BossControl>("Boss1", bossChase, stopState);
        BossBody(b1, "attack");
        // A second director on Boss1 carries its 1.4 s slam timeline.
        var slam = b1.gameObject.AddComponent<PlayableDirector>();
        slam.playableAsset = Timeline("Boss1 Slam", 1.4f);
        b1.deadboomSmall = Effect("BossBoomSmall");
        b1.deadboomBig = Effect("BossBoomBig");
        b1.bossHP = bossHp; b1.bossMaxHP = bossMaxHp; b1.showStream = startShow; b1.gameStatus = gameStatus; b1.bossPosition = bossPos;
        b1.bossStartShow = Timeline("Boss1 Intro", 2); b1.bossEndShow = Timeline("Boss1 Outro", 2);
        // Each boss has 100 hp and gives 30 exp; the final true marks the cfg as a boss.
        boss1Cfg = EnemyType("Boss1", 100, 30, boss1Gun, bossMove, b1, true);

        // Boss 2 closes in within its hitRange, so its run-and-hit reaches the player.
        var b2 = Enemy<Boss2Control>("Boss2", Chase("Boss2Chase", 1.5f), stopState);
        // Boss2 triggers attack1 and attack2, plus the run-and-hit state added below.
        var anim2 = BossBody(b2, "attack1", "attack2");
        // A 1.2 s run-and-hit: it starts moving toward the player at 0.1 s, lands the hit at 0.9 s
        // and stops at 1.1 s.
        anim2.AddState("attackgo", "Base Layer.AttackGo", 1.2f,
            new AnimationEvent { functionName = "AnimMoveTowardsPlayer", time = 0.1f },
            new AnimationEvent { functionName = "AnimRealAttack", time = 0.9f },
            new AnimationEvent { functionName = "AnimMoveStop", time = 1.1f });
        // The Animator sits on BossBody, so the animation events reach that object; BossAnimCall
        // there forwards them to the weapon and move on the boss's root.
        var call = anim2.gameObject.AddComponent<BossAnimCall>();
        call.bossGun = b2.GetComponent<EnemyWeapon>();
        call.bossMove = b2.GetComponent<EnemyMove>();
        b2.bossHP = bossHp; b2.bossMaxHP = bossMaxHp; b2.showStream = startShow; b2.gameStatus = gameStatus; b2.bossPosition = bossPos;
        b2.bossStartShow = Timeline("Boss2 Intro", 2); b2.bossEndShow = Timeline("Boss2 Outro", 2);
        boss2Cfg = EnemyType("Boss2", 100, 30, boss2Gun, bossMove, b2, true);

        var b3 = Enemy<Boss3Control>("Boss3", bossChase, stopState);
        BossBody(b3, "attack1", "attack2");
        b3.deadboomSmall = Effect("Boss3BoomSmall");
        b3.deadboomBig = Effect("Boss3BoomBig");
        b3.bossHP = bossHp; b3.bossMaxHP = bossMaxHp; b3.showStream = startShow; b3.gameStatus = gameStatus; b3.bossPosition = bossPos;
        b3.bossStartShow = Timeline("Boss3 Intro", 2); b3.bossEndShow = Timeline("Boss3 Outro", 2);
        boss3Cfg = EnemyType("Boss3", 100, 30, boss3Gun, bossMove, b3, true);
        // Every boss cfg has secondWeapon as its item.
        foreach (var c in new[] { boss1Cfg, boss2Cfg, boss3Cfg }) c.item = secondWeapon;
    }

    /// <summary>A boss's "BossBody" with the attack animator and the two fire points the boss guns look up.</summary>
    static Animator BossBody(EnemyController boss, params string[] triggers) {
        // Finds the "Body" child that Enemy made and renames it. The cast below assumes the root's
        // Collider2D is a BoxCollider2D; it is widened to 2 by 2.
        var body = boss.transform.Find("Body").gameObject;
        body.name = "BossBody";
        ((BoxCollider2D)boss.GetComponent<Collider2D>()).size = new Vector2(2, 2);
        var anim = body.AddComponent<Animator>();
        // Each trigger becomes a 0.8 s state named "Base Layer.<trigger>".
        foreach (var t in triggers) anim.AddState(t, "Base Layer." + t, 0.8f);
        var weapon = boss.GetComponent<EnemyWeapon>();
        weapon.anim = anim;
        // attack1firept sits 1.2 above the body and serves as both the aim pivot and the fire
        // point. attack2firept stays at the origin and is not wired to the weapon.
        var fp1 = Go("attack1firept", body.transform).transform;
        fp1.localPosition = new Vector3(0, 1.2f, 0);
        Go("attack2firept", body.transform);
        weapon.weapon = fp1;
        weapon.firePoint = fp1;
        return anim;
    }

    /// <summary>Chapter 2's boss maps: the boss's spawn point, the StartShow director, arena corners and the exit.</summary>
    static MapManager[] BossMaps() {
        // Only Boss1's map gets arena corners.
        boss1Map = BossMap("Boss1", boss1Cfg, true);
        boss2Map = BossMap("Boss2", boss2Cfg, false);
        boss3Map = BossMap("Boss3", boss3Cfg, false);
        return new[] { boss1Map, boss2Map, boss3Map };
    }

    static MapManager BossMap(string name, EnemyCfg boss, bool corners) {
        // A lift map 16 by 12 cells. The boss spawns at (12, 6.5) and the exit is at (14.5, 10.5).
        var map = NewMap(name + " Map", MapType.Lift, 16, 12);
        SpawnPt(map, "BossSpawn", boss, 12, 6.5f);
        var show = Go("StartShow", map.transform).AddComponent<StartShow>();
        // Each StartShow gets its own director on the same object and pushes onto the shared
        // startShow stream.
        show.director = show.gameObject.AddComponent<PlayableDirector>();
        show.showStream = startShow;
        if (corners) {
            var tl = Go("ArenaTopLeft", map.transform);
            tl.AddComponent<PositionMark>().value = arenaTopLeft;
            // The corners span local (1, 11) to (15, 1), nearly the whole 16 by 12 map.
            tl.transform.localPosition = new Vector3(1, 11, 0);
            var br = Go("ArenaBottomRight", map.transform);
            br.AddComponent<PositionMark>().value = arenaBottomRight;
            br.transform.localPosition = new Vector3(15, 1, 0);
        }
        ExitDoor(map, 14.5f, 10.5f);
        return Prefab(map);
    }
}
