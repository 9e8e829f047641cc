// The host's world: in code, the assets, prefabs and scene objects that Unity would load from the
// project's scenes, prefabs and asset files. Blank sprites and clips stand in for the art and sound.
// The other World.*.cs files add each area's part; this file holds the shared assets, the Main scene
// and the Menu, Game and End scene builders.
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UniRx.Triggers;

public static partial class World {
    // Shared value assets (ScriptableObjects), one of each as the project's asset files would hold.
    public static GameStatus gameStatus;
    /// <summary>
    /// Created by SharedAssets, which runs inside the EngineLoop.Build callback of BuildMain, so
    /// each of these is null until that build has run. Only isSingleMode gets a starting value
    /// (true); the others keep their asset defaults.
    /// </summary>
    public static BoolValue isSingleMode, fixJoyStick, handFocus, enable8dir, playerEButton, firePress, eButtonNote;
    public static FloatValue bossHp;
    public static Vector2Value moveAxis, fireAxis;
    public static UnitValue skillSignal;
    public static PositionValue playerPos;
    public static PositionGroupValue playerGrp;
    public static LocalPlayerValue localPlayer;
    public static IntValue shakeSignal, selectWeaponId;
    public static StartShowCfgValue startShow;
    public static ItemCfgValue eatItem;
    public static ItemDesValue itemDes;
    /// <summary>
    /// Created by LevelAssets, which runs after the item, enemy and box asset builders but before
    /// MainScene, where both are handed to MainManager.
    /// </summary>
    public static LevelModel levelModel, multiLevelModel;
    public static DataStore dataStore;
    public static DataStoreLogin login;
    /// <summary>
    /// Both are ItemDic assets. BuildMain fills their cfgs from the items and weapons lists only
    /// after every asset builder has run, so entries added later are not in them.
    /// </summary>
    public static ItemDic itemDic, itemAndWeaponDic;
    public static WeaponDic weaponDic;
    public static I18n i18n;
    public static PlayerConfigLevelList playerLevels;
    public static AudioMixer mixer;
    /// <summary>
    /// Built by PlayerAssets through Weapon, which also appends each one to the weapons list.
    /// </summary>
    public static WeaponCfg defaultWeapon, secondWeapon;
    /// <summary>
    /// Weapon copies this field into every WeaponCfg it makes, so it must be set before the first
    /// Weapon call.
    /// </summary>
    public static BulletCfg bulletCfg;
    /// <summary>The shake camera's noise profile, which CameraShakeValue scales at run time.</summary>
    public static NoiseSettings shakeNoise;
    /// <summary>
    /// Filled during the build and emptied at the start of BuildMain, so a second BuildMain starts
    /// from empty lists instead of doubling entries. BuildMain later splits both lists into the
    /// three dictionaries.
    /// </summary>
    public static readonly List<ItemCfg> items = new List<ItemCfg>();
    public static readonly List<WeaponCfg> weapons = new List<WeaponCfg>();
    /// <summary>
    /// These three prefabs are made in SharedAssets. PlayerAssets reuses effectPrefab as the
    /// bullet's hit effects, so SharedAssets has to run first.
    /// </summary>
    public static ItemTextEffect itemTextPrefab;
    public static HurtText hurtTextPrefab;
    public static AnimEffect effectPrefab;

    // Scene objects that outlive scene loads.
    public static MainManager main;
    /// <summary>
    /// Set at the end of MainScene by BuildPlayer; its PlayerControl is the entry added to
    /// main.players.
    /// </summary>
    public static MainPlayer mainPlayer;
    /// <summary>
    /// Built in LevelAssets and handed to MainManager as mapCoverPrefab in MainScene, which
    /// therefore has to run after LevelAssets.
    /// </summary>
    public static MapManager menuCover;

    /// <summary>Lines each area adds to `show`.</summary>
    public static readonly List<Func<string>> showLines = new List<Func<string>>();

    /// <summary>
    /// Calls each registered function in list order, drops null or empty results and ends every
    /// remaining line with a newline. For functions returning "a", "" and "b" the result is
    /// "a\nb\n". With no functions registered the result is "".
    /// </summary>
    public static string ShowExtra() => string.Concat(showLines.Select(f => f()).Where(l => !string.IsNullOrEmpty(l)).Select(l => l + "\n"));

    /// <summary>
    /// Rounds up, so a fractional remainder still shows as alive: hp 0.2 gives "1", and hp 3.0
    /// gives "3".
    /// </summary>
    public static string EnemyHp(EnemyController e) => Mathf.CeilToInt(e.hp.Value).ToString();

    /// <summary>Painted tile counts of a map's shown tilemaps, and the rooms it has revealed (MapDoorNormal).</summary>
    public static string MapInfo(MapManager map) {
        // Collects every Tilemap under the map, nested rooms' tilemaps included, in hierarchy
        // order.
        var maps = map.GetComponentsInChildren<Tilemap>();
        // GetComponentsInChildren also returns the map's own MapManager, so it is filtered out.
        // Only rooms parented under this map, such as revealed neighbours, remain.
        var rooms = map.GetComponentsInChildren<MapManager>().Where(m => m != map).Select(m => " + " + m.name);
        // For a fresh NewMap of 24 x 12 the result is " (Floor 288, Walls 76)": 24*12 floor cells
        // plus a ring of 26*14-288 wall cells. A child room adds " + NearRoom". A map with no
        // tilemaps yields only the room suffixes, or "".
        return (maps.Length == 0 ? "" : " (" + string.Join(", ", maps.Select(t => t.name + " " + t.GetUsedPositions().Count())) + ")") + string.Concat(rooms);
    }

    /// <summary>
    /// Uses SetParent with worldPositionStays false, so a localPosition set afterwards is relative
    /// to the parent. Without a parent the object sits at the scene root.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null) {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Every shared asset, config and map cfg is made here: a fresh in-memory instance whose name
    /// is the given string.
    /// </summary>
    public static T Asset<T>(string name) where T : ScriptableObject {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    /// <summary>
    /// Passes the component's whole GameObject to EngineLoop.MakePrefab and returns the same
    /// component, so a builder can end with return Prefab(map). Components added before the call
    /// are on the object it hands over.
    /// </summary>
    public static T Prefab<T>(T c) where T : Component {
        EngineLoop.MakePrefab(c.gameObject);
        return c;
    }

    /// <summary>
    /// Named placeholders. A clip is 0.5 s unless a length is given; the level music passes 60.
    /// </summary>
    public static Sprite Blank(string name) => new Sprite(name);
    public static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

    /// <summary>
    /// Colliders are solid by default. Doors pass trigger true so the player walks into them
    /// instead of being blocked.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false) {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Gravity is switched off, so a body only moves when a controller sets its velocity or applies
    /// force.
    /// </summary>
    public static Rigidbody2D Body(GameObject go) {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        return rb;
    }

    /// <summary>
    /// Generic over TMP_Text, so the same helper builds world-space TextMeshPro (cutscene text) and
    /// UI TextMeshProUGUI (end screen).
    /// </summary>
    public static T Text<T>(string name, Transform parent, string text = "") where T : TMP_Text {
        var t = Go(name, parent).AddComponent<T>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A listener is added only when onClick is given. The End scene's Return button is built
    /// without one, and EndUI receives it as returnBtn.
    /// </summary>
    public static Button Btn(string name, Transform parent, Action onClick = null) {
        var b = Go(name, parent).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>
    /// Each image gets its own blank sprite named after the object.
    /// </summary>
    public static Image Img(string name, Transform parent) {
        var i = Go(name, parent).AddComponent<Image>();
        i.sprite = Blank(name);
        return i;
    }

    /// <summary>
    /// Builds the mask from layer names, e.g. Filter("Enemy") for PlayerItem. With useTriggers
    /// false, trigger colliders such as doors and note areas are ignored by queries that use this
    /// filter.
    /// </summary>
    public static ContactFilter2D Filter(params string[] layers) {
        var f = new ContactFilter2D();
        f.SetLayerMask(LayerMask.GetMask(layers));
        f.useTriggers = false;
        return f;
    }

    /// <summary>
    /// The single state lasts 0.3 s, and its OnEnd event sits at 0.3 s, the very end of the state,
    /// so the AnimEffect is told to finish exactly when the play state ends.
    /// </summary>
    public static AnimEffect Effect(string name) {
        var go = Go(name);
        var e = go.AddComponent<AnimEffect>();
        var anim = go.AddComponent<Animator>();
        anim.AddState("play", "Base Layer.Play", 0.3f, new AnimationEvent { functionName = "OnEnd", time = 0.3f });
        return Prefab(e);
    }

    /// <summary>An animator that starts its one-shot state as soon as it is enabled (a clip's default state).</summary>
    public class AutoPlay : MonoBehaviour {
        /// <summary>
        /// Fires the trigger on every enable, so re-enabling the object replays the state. On an
        /// object without an Animator it does nothing.
        /// </summary>
        void OnEnable() { var a = GetComponent<Animator>(); if (a != null) a.SetTrigger("play"); }
    }

    /// <summary>Builds the Main scene and registers the other scenes' builders.</summary>
    public static void BuildMain() {
        // Resetting the static lists first keeps a repeated BuildMain from adding a second copy of
        // every line, item and weapon.
        showLines.Clear();
        items.Clear();
        weapons.Clear();
        // Only the builders are registered here. Each scene's objects are created when
        // SceneManager builds that scene by name, so these methods can read the assets made below.
        SceneManager.RegisterBuilder("Menu", BuildMenu);
        SceneManager.RegisterBuilder("Game", BuildGame);
        SceneManager.RegisterBuilder("End", BuildEnd);
        // Layer collision rules are set before any object exists, so every collider built
        // afterwards follows them.
        SetLayerRules();
        // The order inside matters. SharedAssets makes effectPrefab and dataStore, which
        // PlayerAssets uses. PlayerAssets makes bulletCfg and the weapons. The dictionaries need
        // every item and weapon the area builders added. LevelAssets makes levelModel and
        // menuCover, which MainScene reads.
        EngineLoop.Build(() => {
            SharedAssets();
            PlayerAssets();
            BuildItemAssets();
            BuildEnemyAssets();
            BuildBoxAssets();
            // itemDic drops any WeaponCfg that sits in items. weaponDic takes the weapons list.
            // Distinct keeps a config listed in both lists from appearing twice in
            // itemAndWeaponDic.
            itemDic.cfgs = items.Where(i => !(i is WeaponCfg)).ToArray();
            weaponDic.cfgs = weapons.Cast<ItemCfg>().ToArray();
            itemAndWeaponDic.cfgs = items.Concat(weapons).Distinct().ToArray();
            LevelAssets();
            MainScene();
        });
    }

    /// <summary>
    /// Only disables collisions between the listed pairs. Every unlisted pair still collides:
    /// player bullets with enemies and walls, enemy bullets with the player, and the player with
    /// enemies, items and keys.
    /// </summary>
    static void SetLayerRules() {
        int pb = LayerMask.NameToLayer("PlayerBullet"), eb = LayerMask.NameToLayer("EnemyBullet");
        int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy");
        int item = LayerMask.NameToLayer("Item"), key = LayerMask.NameToLayer("Key");
        // Player bullets pass through the player, other player bullets, enemy bullets, items and
        // keys. Enemy bullets pass through each other, enemies and items. Enemies pass through
        // items and each other.
        Physics2D.IgnoreLayerCollision(pb, player);
        Physics2D.IgnoreLayerCollision(pb, pb);
        Physics2D.IgnoreLayerCollision(pb, eb);
        Physics2D.IgnoreLayerCollision(eb, eb);
        Physics2D.IgnoreLayerCollision(eb, enemy);
        Physics2D.IgnoreLayerCollision(pb, item);
        Physics2D.IgnoreLayerCollision(eb, item);
        Physics2D.IgnoreLayerCollision(enemy, item);
        Physics2D.IgnoreLayerCollision(enemy, enemy);
        Physics2D.IgnoreLayerCollision(pb, key);
    }

    static void SharedAssets() {
        // isSingleMode is the only flag set here, to true. MainManager receives it in MainScene.
        gameStatus = Asset<GameStatus>("GameStatus");
        isSingleMode = Asset<BoolValue>("isSingleMode");
        isSingleMode.prop.Value = true;
        fixJoyStick = Asset<BoolValue>("fixJoyStick");
        handFocus = Asset<BoolValue>("handFocus");
        enable8dir = Asset<BoolValue>("enable8dir");
        playerEButton = Asset<BoolValue>("playerEButton");
        firePress = Asset<BoolValue>("firePress");
        eButtonNote = Asset<BoolValue>("eButtonNote");
        bossHp = Asset<FloatValue>("bossHp");
        moveAxis = Asset<Vector2Value>("moveAxis");
        fireAxis = Asset<Vector2Value>("fireAxis");
        skillSignal = Asset<UnitValue>("skillSignal");
        playerPos = Asset<PositionValue>("playerPos");
        playerGrp = Asset<PositionGroupValue>("playerGrp");
        localPlayer = Asset<LocalPlayerValue>("localPlayer");
        shakeSignal = Asset<IntValue>("shakeSignal");
        selectWeaponId = Asset<IntValue>("selectWeaponId");
        startShow = Asset<StartShowCfgValue>("startShow");
        eatItem = Asset<ItemCfgValue>("eatItem");
        itemDes = Asset<ItemDesValue>("itemDes");
        dataStore = Asset<DataStore>("DataStore");
        login = Asset<DataStoreLogin>("DataStoreLogin");
        itemDic = Asset<ItemDic>("ItemDic");
        weaponDic = Asset<WeaponDic>("WeaponDic");
        itemAndWeaponDic = Asset<ItemDic>("ItemAndWeaponDic");
        i18n = Asset<I18n>("I18n");
        i18n.enFont = Asset<TMP_FontAsset>("en font");
        i18n.zhFont = Asset<TMP_FontAsset>("zh font");
        // The mixer is constructed directly rather than through Asset, and only named.
        mixer = new AudioMixer { name = "Mixer" };
        shakeNoise = Asset<NoiseSettings>("ShakeNoise");
        // One position-noise channel with default parameters. The shake virtual camera's Perlin
        // component uses this profile.
        shakeNoise.PositionNoise = new NoiseSettings.TransformNoiseParams[1];

        // The text components are wired into each prefab before Prefab is called, so each template
        // carries its references.
        var hurt = Go("HurtText");
        hurtTextPrefab = hurt.AddComponent<HurtText>();
        hurtTextPrefab.text = hurt.AddComponent<TextMeshPro>();
        Prefab(hurtTextPrefab);
        var flow = Go("ItemTextEffect");
        itemTextPrefab = flow.AddComponent<ItemTextEffect>();
        itemTextPrefab.text = flow.AddComponent<TextMeshPro>();
        itemTextPrefab.icon = flow.AddComponent<SpriteRenderer>();
        Prefab(itemTextPrefab);
        effectPrefab = Effect("HitEffect");
    }

    static void PlayerAssets() {
        playerLevels = Asset<PlayerConfigLevelList>("PlayerLevels");
        // Three level rows, with hp 100/120/150, exp 20/50/100, moveSpeed 5/5.5/6 and damage
        // 5/6/8. PlayerConfigControl reads them through cfgCtrl.levelList.
        playerLevels.cfgs = new[] {
            new PlayerConfig { hp = 100, exp = 20, moveSpeed = 5, damage = 5 },
            new PlayerConfig { hp = 120, exp = 50, moveSpeed = 5.5f, damage = 6 },
            new PlayerConfig { hp = 150, exp = 100, moveSpeed = 6, damage = 8 },
        };
        bulletCfg = Asset<BulletCfg>("BulletCfg");
        bulletCfg.speed = 12;
        bulletCfg.vanishTime = 1.5f;
        // Walls and enemies show the same shared hit effect made in SharedAssets.
        bulletCfg.hitWallEffectPrefab = effectPrefab;
        bulletCfg.hitEnemyEffectPrefab = effectPrefab;
        var bgo = Go("PlayerBullet");
        // On the PlayerBullet layer, SetLayerRules makes the bullet skip the player, other player
        // bullets, enemy bullets, items and keys.
        bgo.layer = LayerMask.NameToLayer("PlayerBullet");
        var bullet = bgo.AddComponent<PlayerBullet>();
        bullet.cfg = bulletCfg;
        bullet.rb = Body(bgo);
        bgo.AddComponent<CircleCollider2D>().radius = 0.1f;
        Prefab(bullet);
        // The arguments are effectRatio, fireInterval, numPerFire and nextRatio. The Pistol fires
        // 1 bullet every 0.25 s at ratio 1. The Shotgun fires 3 per shot every 0.6 s at ratio 0.8.
        // Both share one bullet prefab.
        defaultWeapon = Weapon("Pistol", 101, bullet, 1, 0.25f, 1, 0.2f);
        secondWeapon = Weapon("Shotgun", 102, bullet, 0.8f, 0.6f, 3, 0.1f);
        // The template a first run reads holds the default weapon, as a first run's save does.
        dataStore.itemIdNumArray = new[] { new ItemIdAndNum(defaultWeapon.id, 1) };
    }

    /// <summary>
    /// Each call creates a new asset and appends it to weapons. It also reads the static bulletCfg,
    /// so PlayerAssets sets that first.
    /// </summary>
    public static WeaponCfg Weapon(string name, int id, PlayerBulletBase bullet, float ratio, float interval, int perFire, float next) {
        var w = Asset<WeaponCfg>(name);
        w.id = id;
        w.type = ItemType.Weapon;
        w.nameKey = name;
        // The description key is the name plus "_desc", e.g. "Pistol" gives "Pistol_desc"; the
        // name itself is the name key.
        w.descKey = name + "_desc";
        w.icon = Blank(name);
        w.bulletCfg = bulletCfg;
        w.bulletPrefab = bullet;
        w.effectRatio = ratio;
        w.fireInterval = interval;
        w.numPerFire = perFire;
        w.nextRatio = next;
        weapons.Add(w);
        return w;
    }

    static void MainScene() {
        var root = Go("Main");
        var mm = root.AddComponent<MainManager>();
        // The static main is set before the rest of the wiring, and MainManager is given the
        // shared assets created earlier in the build callback.
        main = mm;
        mm.dataStoreTemple = dataStore;
        mm.loginStoreTemple = login;
        mm.levelModel = levelModel;
        mm.MultilLevelModel = multiLevelModel;
        mm.gameStatus = gameStatus;
        mm.bossHp = bossHp;
        mm.itemDic = itemDic;
        mm.weaponDic = weaponDic;
        mm.itemAndWeaponDic = itemAndWeaponDic;
        mm.i18nDic = i18n;
        mm.BgmAudioSource = Go("BGM", root.transform).AddComponent<AudioSource>();
        mm.effAudioSource = Go("Effects", root.transform).AddComponent<AudioSource>();
        mm.isSingleMode = isSingleMode;
        mm.fixJoyStickValue = fixJoyStick;
        mm.handFocusValue = handFocus;
        mm.enable8dirValue = enable8dir;
        mm.defaultWeapon = defaultWeapon;
        mm.mixer = mixer;
        mm.mapCoverPrefab = menuCover;
        // The black bar object starts inactive.
        var binds = Go("BindObjs", root.transform).AddComponent<BindObjs>();
        mm.bindObjs = binds;
        binds.blackBarObj = Go("BlackBar", root.transform);
        binds.blackBarObj.SetActive(false);

        var sound = Go("SoundManager", root.transform).AddComponent<SoundManager>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.explodeClip = Clip("explode");

        // CameraRig receives binds so it can store the main camera as mainBrain.
        CameraRig(root.transform, binds);
        var loading = Go("LoadingUI", root.transform).AddComponent<LoadingUI>();
        loading.coverBg = Img("LoadingCover", loading.transform);
        MainExtras(root.transform);
        // The player is built after MainExtras and is not parented under the Main root. Its
        // PlayerControl goes into MainManager's player list.
        mainPlayer = BuildPlayer();
        mm.players.Add(mainPlayer.player);
    }

    static void CameraRig(Transform root, BindObjs binds) {
        var camGo = Go("Main Camera", root);
        // Orthographic size 8 means a view 16 units tall.
        camGo.AddComponent<Camera>().orthographicSize = 8;
        camGo.AddComponent<PixelDensityCamera>();
        binds.mainBrain = camGo;
        var vcams = Go("VCams", root);
        // VCamSwitch holds both virtual cameras and shakeSignal. The shake camera starts inactive
        // below, so the main virtual camera is live at start.
        var sw = vcams.AddComponent<VCamSwitch>();
        sw.shakeSignal = shakeSignal;
        sw.mainVcam = Go("MainVCam", vcams.transform).AddComponent<CinemachineVirtualCamera>();
        sw.mainVcam.gameObject.AddComponent<PixelDensityVCamera>();
        sw.ShakeVcam = Go("ShakeVCam", vcams.transform).AddComponent<CinemachineVirtualCamera>();
        var perlin = sw.ShakeVcam.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
        // The Perlin channel uses shakeNoise, the profile the summary above the shakeNoise field
        // says CameraShakeValue scales.
        perlin.m_NoiseProfile = shakeNoise;
        sw.ShakeVcam.gameObject.SetActive(false);
    }

    static MainPlayer BuildPlayer() {
        // The tag is "Player" and the layer is Player, the layer SetLayerRules exempts from player
        // bullets.
        var go = Go("MainPlayer");
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        var rb = Body(go);
        // One solid 0.6 x 0.8 hit box, shared by both motion controllers below.
        var hitBox = Box(go, 0.6f, 0.8f);
        var pc = go.AddComponent<PlayerControl>();
        var mp = go.AddComponent<MainPlayer>();
        mp.player = pc;
        mp.playerPos = playerPos;
        mp.playerEButton = playerEButton;
        mp.playerMoveAxis = moveAxis;
        mp.playerFireAxis = fireAxis;
        mp.playerSkillSignal = skillSignal;
        mp.localPlayer = localPlayer;
        pc.gameStatus = gameStatus;
        pc.playerGrp = playerGrp;
        // PlayerControl receives its config, item and weapon components from here; WeaponManager
        // and PlayerInput share the same fireAxis and firePress assets.
        pc.cfgCtrl = go.AddComponent<PlayerConfigControl>();
        pc.cfgCtrl.levelList = playerLevels;
        pc.playerItem = go.AddComponent<PlayerItem>();
        pc.playerItem.player = pc;
        pc.playerItem.audioSource = go.AddComponent<AudioSource>();
        pc.playerItem.enemyFilter = Filter("Enemy");
        var wm = go.AddComponent<WeaponManager>();
        wm.playerFireAxis = fireAxis;
        wm.firePress = firePress;
        wm.selectWeaponId = selectWeaponId;
        pc.weaponManager = wm;
        // PlayerInput writes the same move, fire, skill and E-button assets that MainPlayer and
        // WeaponManager read.
        AddInput(go);

        var body = Go("Body", go.transform);
        var anim = body.AddComponent<Animator>();
        // State lengths: jump 0.3 s, hit 0.2 s, dead 1 s.
        anim.AddState("jump", "Base Layer.Jump", 0.3f);
        anim.AddState("behit", "Base Layer.Hit", 0.2f);
        anim.AddState("dead", "Base Layer.Dead", 1f);
        // The observable trigger behaviour covers the whole animator. OnCharacterJump is attached
        // only to the Jump state.
        anim.AddBehaviour(ScriptableObject.CreateInstance<ObservableStateMachineTrigger>());
        anim.AddBehaviour(ScriptableObject.CreateInstance<OnCharacterJump>(), "Base Layer.Jump");
        var gun = Go("Gun", body.transform);
        var shooter = gun.AddComponent<Shooter>();
        shooter.firePoint = Go("FirePoint", gun.transform).transform;
        shooter.gameStatus = gameStatus;
        shooter.handFocusValue = handFocus;

        // Both motion controllers live on the same object and share the body, animator and hit
        // box. PlayerControl keeps them as onFootMotion and onMobileMotion.
        var foot = go.AddComponent<PlayerOnFootControl>();
        foot.playerAnim = anim;
        foot.rb = rb;
        foot.shooter = shooter;
        foot.hitBoxCollider = hitBox;
        pc.onFootMotion = foot;
        var mobile = go.AddComponent<PlayerOnMobileControl>();
        mobile.playerAnim = anim;
        mobile.rb = rb;
        mobile.boxCollider2D = hitBox;
        // The ground check uses the Wall and Floor layers. RoadMap's ground strip sits on Floor,
        // and NewMap's wall colliders sit on Wall.
        mobile.whatIsGround = LayerMask.GetMask("Wall", "Floor");
        mobile.jumpPower = 250;   // one fixed step of it: 5 units/s up, a jump of about 1.3 units
        pc.onMobileMotion = mobile;
        // The level-up effect object starts inactive. Its 1.5 s state fires OnEnd at its end,
        // where AnimEndClose on the same object receives it.
        var levelUp = Go("LevelUp", body.transform).AddComponent<LevelUpTrigger>();
        levelUp.anim = Go("LevelUpEffect", levelUp.transform).AddComponent<Animator>();
        levelUp.anim.AddState("play", "Base Layer.LevelUp", 1.5f, new AnimationEvent { functionName = "OnEnd", time = 1.5f });
        levelUp.anim.gameObject.AddComponent<AnimEndClose>();
        levelUp.anim.gameObject.SetActive(false);
        PlayerExtras(go);
        return mp;
    }

    /// <summary>The input component that writes the joysticks and buttons into the shared input assets.</summary>
    public static PlayerInput AddInput(GameObject go) {
        // Public so area files can give other objects the same input wiring. Every field points at
        // the shared assets set up in SharedAssets.
        var input = go.AddComponent<PlayerInput>();
        input.playerMoveAxis = moveAxis;
        input.playerFireAxis = fireAxis;
        input.firePress = firePress;
        input.playerSkillSignal = skillSignal;
        input.playerEButton = playerEButton;
        input.enable8dirValue = enable8dir;
        return input;
    }

    /// <summary>
    /// Each level's music is two 60 s clips with weights 1 and 3, so clip B has three times clip
    /// A's weight. Their volumes are 0.8 and 0.6.
    /// </summary>
    static OneLevel Level(string bgm, MapDoorCfg cutScene, params MapDoorCfg[] doors) {
        var clips = Asset<AudioClipVolume>(bgm);
        clips.clips = new[] {
            new AudioCfgWeight { clip = Clip(bgm + " A", 60), weight = 1, volume = 0.8f },
            new AudioCfgWeight { clip = Clip(bgm + " B", 60), weight = 3, volume = 0.6f },
        };
        return new OneLevel { bgm = clips, cutSceneDoor = cutScene, MapDoors = doors };
    }

    /// <summary>
    /// keys is set to an empty array rather than left null. With no maps passed, params gives an
    /// empty maps array, as used by the exit and lift configs.
    /// </summary>
    public static MapDoorCfg DoorCfg(string name, params MapManager[] maps) {
        var c = Asset<MapDoorCfg>(name);
        c.maps = maps;
        c.keys = new ItemCfg[0];
        return c;
    }

    static void LevelAssets() {
        // levelModel is assigned before the cover maps are built, because CoverMap hands it to
        // each CutSceneManager.
        levelModel = Asset<LevelModel>("LevelModel");
        menuCover = MenuCover();
        // The three cover maps live in one door config shared by every level, the multiplayer
        // level included.
        var covers = DoorCfg("CutSceneDoor", CoverMap("FireBaseCover", MapType.FireBase), CoverMap("OnRoadCover", MapType.OnRoad), CoverMap("LiftCover", MapType.Lift));
        var ch1 = new[] { DoorCfg("Door 1-1", FirstMap()), DoorCfg("Door 1-2", GeneratedMap("Map 1-2", Algorithm.CellularAutomata)), DoorCfg("Door 1-3", RoadMap()) };
        // Chapter 2 has two fixed doors, then one door per boss map, named after the map plus "
        // door".
        var ch2 = new[] { DoorCfg("Door 2-1", SwarmMap()), DoorCfg("Door 2-2", GeneratedMap("Map 2-2", Algorithm.DungeonRoom)) }.Concat(BossMaps().Select(m => DoorCfg(m.name + " door", m))).ToArray();
        // New reactive properties start at 0.
        levelModel.chapterNum = new IntReactiveProperty();
        levelModel.travelBossCount = new IntReactiveProperty();
        levelModel.levels = new[] { Level("Chapter1 BGM", covers, ch1), Level("Chapter2 BGM", covers, ch2) };
        multiLevelModel = Asset<LevelModel>("MultiLevelModel");
        multiLevelModel.chapterNum = new IntReactiveProperty();
        multiLevelModel.travelBossCount = new IntReactiveProperty();
        // FirstMap is called a second time here, so the multiplayer level gets its own separate
        // Map 1-1 prefab, and the FirstMap area hooks run again for it.
        multiLevelModel.levels = new[] { Level("Multi BGM", covers, DoorCfg("Multi Door", FirstMap())) };
    }

    /// <summary>A map object with a Grid, a floor of blank tiles (w x h around the born point) and walls around it.</summary>
    public static MapManager NewMap(string name, MapType type, int w, int h, PlayerMoveType move = PlayerMoveType.OnFoot) {
        // With w of 0 or less only the born point is made, at the map origin. The cover maps use
        // this. Otherwise tiles, wall colliders and a born point position are added.
        var go = Go(name);
        var map = go.AddComponent<MapManager>();
        map.type = type;
        map.cfg = Asset<MapCfg>(name + " cfg");
        map.cfg.playerMoveType = move;
        map.bornPt = Go("BornPt", go.transform).transform;
        if (w > 0) {
            var floor = Go("Floor", go.transform).AddComponent<Tilemap>();
            var walls = Go("Wall", go.transform);
            var wall = Go("Walls", walls.transform).AddComponent<Tilemap>();
            // GetChild(0) is the Walls object just made, so the wall tilemap is on the Wall layer
            // while its parent "Wall" keeps the default layer.
            walls.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Wall");
            var tile = ScriptableObject.CreateInstance<Tile>();
            var wallTile = ScriptableObject.CreateInstance<Tile>();
            // Covers a (w+2) x (h+2) block: the inner w x h cells are floor, and the outer ring is
            // wall. For the 8 x 6 SubMap that is 48 floor tiles and 80-48=32 wall tiles.
            for (int x = -1; x <= w; x++)
                for (int y = -1; y <= h; y++) {
                    bool edge = x < 0 || y < 0 || x == w || y == h;
                    (edge ? wall : floor).SetTile(new Vector3Int(x, y, 0), edge ? wallTile : tile);
                }
            // Wall colliders along the four edges.
            WallCol(walls.transform, "WallS", w / 2f, -0.5f, w + 2, 1);
            // Each collider is one unit thick and spans the full ring. For w 24: WallS is centred
            // at (12, -0.5) and is 26 wide, covering x -1..25, the same span as the wall tiles.
            WallCol(walls.transform, "WallN", w / 2f, h + 0.5f, w + 2, 1);
            WallCol(walls.transform, "WallW", -0.5f, h / 2f, 1, h + 2);
            WallCol(walls.transform, "WallE", w + 0.5f, h / 2f, 1, h + 2);
            // The born point sits at the centre of the second floor column, half-way up the room.
            // For h 12 it is (1.5, 6.5).
            map.bornPt.localPosition = new Vector3(1.5f, h / 2f + 0.5f, 0);
        }
        return map;
    }

    /// <summary>
    /// Wall colliders go on the Wall layer, which the vehicle's ground check includes.
    /// </summary>
    static void WallCol(Transform parent, string name, float x, float y, float w, float h) {
        var go = Go(name, parent);
        go.layer = LayerMask.NameToLayer("Wall");
        go.transform.localPosition = new Vector3(x, y, 0);
        Box(go, w, h);
    }

    /// <summary>A door object: trigger collider, E-button note and the door component.</summary>
    public static T Door<T>(MapManager map, string name, float x, float y) where T : EKeyDoor {
        var go = Go(name, map.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        Box(go, 1, 1, true);
        var note = go.AddComponent<EButtonNote>();
        note.showNoteStream = eButtonNote;
        var d = go.AddComponent<T>();
        d.audioClip = Clip(name + " sound");
        return d;
    }

    /// <summary>A door that leaves the level (no pre-built map): MapDoorCfg.isCover.</summary>
    public static MapDoor ExitDoor(MapManager map, float x, float y) {
        // Its config has no maps and isCover true. The config's name is the map name plus " exit",
        // e.g. "Map 1-1 exit".
        var d = Door<MapDoor>(map, "ExitDoor", x, y);
        d.cfg = DoorCfg(map.name + " exit");
        d.cfg.isCover = true;
        return d;
    }

    /// <summary>
    /// The cloud is made a prefab and then detached from the cover map, so it is not part of the
    /// map's hierarchy. The spawn point reaches it only through pt.prefab. Spawning happens at x
    /// 12, recycling at x -12, and the starting clouds sit at x 0 and 6.
    /// </summary>
    static MapManager MenuCover() {
        var map = NewMap("MenuCover", MapType.FireBase, 0, 0);
        var cover = map.gameObject.AddComponent<CoverManager>();
        var scroll = Go("Cloud", map.transform).AddComponent<CoverScrollObj>();
        scroll.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("cloud");
        scroll.transform.localPosition = new Vector3(0, 3, 0);
        Prefab(scroll);
        scroll.transform.SetParent(null, false);
        var pt = Go("CoverSpawnPt", map.transform).AddComponent<CoverSpawnPt>();
        pt.transform.localPosition = new Vector3(12, 0, 0);
        pt.prefab = scroll;
        pt.speedRatio = 0.5f;
        pt.recyclePos = Go("Recycle", map.transform).transform;
        pt.recyclePos.localPosition = new Vector3(-12, 0, 0);
        pt.initPoses = new[] { Go("Init0", map.transform).transform, Go("Init1", map.transform).transform };
        pt.initPoses[1].localPosition = new Vector3(6, 0, 0);
        return Prefab(map);
    }

    /// <summary>A cutscene cover map: CutSceneManager shows "chapter - map" and ends after its duration.</summary>
    static MapManager CoverMap(string name, MapType type) {
        // The cutscene lasts 2 s and has hasAd set. Its text reads the shared levelModel.
        var map = NewMap(name, type, 0, 0);
        var cut = Go("CutScene", map.transform).AddComponent<CutSceneManager>();
        cut.levelModel = levelModel;
        cut.levelText = Text<TextMeshPro>("LevelText", cut.transform);
        cut.durationTime = 2;
        cut.hasAd = true;
        return Prefab(map);
    }

    /// <summary>The first map: a MapDoor to a sub-map with a PreDoor back, a Lift, a MapDoorNormal and the exit.</summary>
    static MapManager FirstMap() {
        // The sub-map and the near room are made prefabs inside their door configs. The sub-map's
        // back door and area content are added before that, so they are part of its template.
        var map = NewMap("Map 1-1", MapType.FireBase, 24, 12);
        var sub = NewMap("SubMap", MapType.FireBase, 8, 6);
        Door<PreDoor>(sub, "BackDoor", 1.5f, 1.5f);
        FirstSubMapContent(sub);
        var subDoor = Door<MapDoor>(map, "SubDoor", 3.5f, 10.5f);
        // SubDoor needs the E key pressed (pressEKey).
        subDoor.pressEKey = true;
        subDoor.cfg = DoorCfg("SubDoorCfg", Prefab(sub));

        var near = NewMap("NearRoom", MapType.FireBase, 6, 4);
        var normal = Go("NormalDoor", map.transform).AddComponent<MapDoorNormal>();
        // At x 23.5 the door sits in the last floor column of the 24-wide room, and its config's
        // direction points right.
        normal.transform.localPosition = new Vector3(23.5f, 2.5f, 0);
        normal.playerPos = playerPos;
        normal.cfg = DoorCfg("NormalDoorCfg", Prefab(near));
        normal.cfg.direction = Vector3.right;

        var lift = Door<Lift>(map, "Lift", 20.5f, 10.5f);
        lift.cfg = DoorCfg("LiftCfg");
        lift.gameStatus = gameStatus;
        lift.anim = lift.gameObject.AddComponent<Animator>();
        lift.closeClip = Clip("lift close");
        // A thin 1 x 0.2 solid collider under the lift object.
        lift.wallCol = Box(Go("LiftWall", lift.transform), 1, 0.2f);
        lift.localPlayer = localPlayer;
        lift.targetPos = Go("LiftTarget", lift.transform).transform;
        lift.moveAxis = moveAxis;
        ExitDoor(map, 22.5f, 6.5f);
        // The area hooks run before Prefab(map), so enemies, items and ads they add are part of
        // the map template.
        FirstMapEnemies(map);
        FirstMapItems(map);
        FirstMapAds(map);
        return Prefab(map);
    }

    /// <summary>A road ridden on the vehicle (MapCfg.playerMoveType OnMobile): ground under the born point, the exit at the end.</summary>
    static MapManager RoadMap() {
        // A 30 x 3 room with OnMobile movement. The born point is then lowered from NewMap's (1.5,
        // 2) to y 1.2.
        var map = NewMap("Map 1-3", MapType.OnRoad, 30, 3, PlayerMoveType.OnMobile);
        map.bornPt.localPosition = new Vector3(1.5f, 1.2f, 0);
        var ground = Go("Ground", map.transform);
        ground.layer = LayerMask.NameToLayer("Floor");
        // The ground box is 30 x 0.5 centred at y 0.45, so its top is at 0.7, half a unit below
        // the born point.
        ground.transform.localPosition = new Vector3(15, 0.45f, 0);
        Box(ground, 30, 0.5f);
        ExitDoor(map, 28.5f, 1.5f);
        return Prefab(map);
    }

    /// <summary>Game scene: GameManager with MapDispatch, the HUD and its canvases.</summary>
    static void BuildGame() {
        var root = Go("GameManager");
        // GameManager receives the MapDispatch and HUD built here; GameSceneExtras adds the area
        // parts under the same root.
        var gm = root.AddComponent<GameManager>();
        gm.gameStatus = gameStatus;
        gm.mapDispatch = root.AddComponent<MapDispatch>();
        gm.gameUI = BuildGameUI(root.transform);
        GameSceneExtras(root.transform);
    }

    static void BuildMenu() {
        var root = Go("Menu");
        // MainManager.Instance is read when a button is clicked, not when the menu is built.
        Btn("Start", root.transform, () => MainManager.Instance.InitStart());
        Btn("Continue", root.transform, () => MainManager.Instance.InitContinue());
        Btn("Multi", root.transform, () => MainManager.Instance.InitMultiStart());
        MenuExtras(root.transform);
    }

    static void BuildEnd() {
        var root = Go("End");
        var end = root.AddComponent<EndUI>();
        end.cnObj = Go("EndCn", root.transform);
        Text<TextMeshProUGUI>("EndTextCn", end.cnObj.transform, "EndText".__());
        end.enObj = Go("EndEn", root.transform);
        Text<TextMeshProUGUI>("EndTextEn", end.enObj.transform, "EndText".__());
        // No click handler is attached here; EndUI receives the button as returnBtn.
        end.returnBtn = Btn("Return", root.transform);
        end.levelModel = levelModel;
        end.localPlayer = localPlayer;
        end.gameStatus = gameStatus;
        // The end show's last animation event calls EndUI.OnEnd.
        var anim = root.AddComponent<Animator>();
        // The 3 s end show fires OnEnd at its last frame. AutoPlay on the same root sets the
        // trigger when the root is enabled, so the show starts at once.
        anim.AddState("play", "Base Layer.EndShow", 3f, new AnimationEvent { functionName = "OnEnd", time = 3f });
        root.AddComponent<AutoPlay>();
    }

    // Each area's part of the world (World.*.cs).
    static partial void MainExtras(Transform root);
    /// <summary>
    /// A partial method with no implementing part in any World.*.cs file is a no-op by C# rules, so
    /// an area can be left out without changing the callers.
    /// </summary>
    static partial void PlayerExtras(GameObject player);
    static partial void BuildItemAssets();
    static partial void BuildEnemyAssets();
    static partial void BuildBoxAssets();
    static partial void FirstMapEnemies(MapManager map);
    static partial void FirstMapItems(MapManager map);
    static partial void FirstMapAds(MapManager map);
    static partial void FirstSubMapContent(MapManager map);
    static partial void GameSceneExtras(Transform root);
    static partial void MenuExtras(Transform root);
}
