// The host's world, misc part: the generated map, ads and analytics, the UNET host in the menu, and
// the camera, sound and small widgets.
using System;
using System.Globalization;
using System.Linq;
using Cinemachine;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static partial class World {
    /// <summary>
    /// Assigned in MainExtras. MiscShow prints its ads line only while this is not null.
    /// </summary>
    public static AdsManager adsManager;
    /// <summary>
    /// Created under the Ads object in MainExtras and placed first in adsManager.ads, ahead of the
    /// NoAds and AdsUnity components.
    /// </summary>
    public static AdsYomob adsYomob;
    /// <summary>
    /// Built in MainExtras and given the shared levelModel, gameStatus and localPlayer, with
    /// defaultAdsEnable switched on.
    /// </summary>
    public static AnalyticManager analytics;
    /// <summary>
    /// Each of the three is an IntValue asset created in MainExtras. fireJoystickSwitch is written
    /// by the FireStickMode slider and read by the net player and the fire stick widgets. diamonds
    /// feeds the diamond reward and the readout. score starts at 30.
    /// </summary>
    public static IntValue fireJoystickSwitch, diamonds, score;
    /// <summary>
    /// Reward given to the AdsRotate menu button. MiscShow prints its rotateCount.
    /// </summary>
    public static AdsRotateAgain rotateAgain;
    /// <summary>
    /// Set only by MenuExtras, so it stays null until the menu has been built. MiscShow checks it
    /// for null and for isNetworkActive before using it.
    /// </summary>
    public static MyNetworkManager netManager;

    /// <summary>
    /// Replaces the FireNoise asset's position noise with a single entry whose X and Y axes share
    /// one setting of amplitude 0.5 and frequency 5. The game camera uses this profile as its fire
    /// noise.
    /// </summary>
    static NoiseSettings Noise() {
        var n = Asset<NoiseSettings>("FireNoise");
        var p = new NoiseSettings.NoiseParams { Amplitude = 0.5f, Frequency = 5 };
        n.PositionNoise = new[] { new NoiseSettings.TransformNoiseParams { X = p, Y = p } };
        return n;
    }

    /// <summary>
    /// Returns "off" for a null object as well as an inactive one. It reads activeSelf, so a widget
    /// that is active itself but has an inactive parent still reads "on".
    /// </summary>
    static string On(GameObject g) => g != null && g.activeSelf ? "on" : "off";

    /// <summary>
    /// A named object with a blank sprite, turned into a prefab. The brush uses these objects for
    /// its start point, house, tree and block.
    /// </summary>
    static GameObject Placeholder(string name) {
        var go = Go(name);
        go.AddComponent<SpriteRenderer>().sprite = Blank(name);
        EngineLoop.MakePrefab(go);
        return go;
    }

    // ---------------- the generated map ----------------

    static MapManager GeneratedMap(string name, Algorithm algorithm) {
        // Builds an outside map at the origin and attaches a LevelGenerator over a 40 by 40 area
        // that paints through an OutSideBrush. The brush gets its tilemaps, tiles, prefabs and
        // spawn lists here. An ad box spawner is added on top, and the whole map is returned as a
        // prefab.
        var map = NewMap(name, MapType.Outside, 0, 0);
        var t = map.transform;
        var gen = map.gameObject.AddComponent<LevelGenerator>();
        gen.width = 40;
        gen.height = 40;
        gen.mapSetting = Asset<MapSettings>("MapSettings " + name);
        // The seed is written into the settings asset itself. GeneratedInfo reads it back from
        // there.
        gen.mapSetting.seed = 7;
        gen.mapSetting.algorithm = algorithm;
        var brush = map.gameObject.AddComponent<OutSideBrush>();
        gen.brush = brush;
        map.levelGenerator = gen;
        // The floor tilemaps are direct children of the map, so they move with it.
        brush.grass = Go("grassFloor", t).AddComponent<Tilemap>();
        brush.sand = Go("sandFloor", t).AddComponent<Tilemap>();
        brush.uponGrass = Go("uponGrass", t).AddComponent<Tilemap>();
        var walls = Go("Wall", t);
        // The wall tilemap sits one level down, under a "Wall" parent, and goes on the "Wall"
        // layer so it belongs to that layer rather than the default one.
        brush.wall = Go("Walls", walls.transform).AddComponent<Tilemap>();
        brush.wall.gameObject.layer = LayerMask.NameToLayer("Wall");
        // Six fresh Tile instances are created, and no sprite is assigned to any of them here.
        brush.grassTile = ScriptableObject.CreateInstance<Tile>();
        brush.sandTile = ScriptableObject.CreateInstance<Tile>();
        brush.littleTile = ScriptableObject.CreateInstance<Tile>();
        brush.littleTileOnGrass = ScriptableObject.CreateInstance<Tile>();
        brush.edgeTile = ScriptableObject.CreateInstance<Tile>();
        brush.wallTile = ScriptableObject.CreateInstance<Tile>();
        // A ratio of 0.05 puts small detail tiles on both sand and grass.
        brush.sandlittleRatio = brush.grasslittleRatio = 0.05f;
        brush.mapManager = map;
        // GeneratedInfo finds this child by the name "StaticObjs" and counts the houses, trees and
        // blocks under it, so the name must stay as it is.
        brush.staticTrans = Go("StaticObjs", t).transform;
        brush.startPrefab = Placeholder("Start");
        brush.housePrefabs = new[] { Placeholder("House") };
        brush.treePrefabs = new[] { Placeholder("Tree") };
        brush.blockPrefabs = new[] { Placeholder("Block") };
        // The brush uses 0.35 as its tree ratio and 0.45 as its block ratio.
        brush.treeRatio = 0.35f;
        brush.blockRatio = 0.45f;
        // The exit door is wrapped in an "Exit" root before it becomes a prefab. GeneratedInfo
        // looks for "Exit(Clone)", the name Unity gives an instance of this prefab.
        var exit = Go("Exit");
        var door = ExitDoor(map, 0, 0);
        door.transform.SetParent(exit.transform, false);
        EngineLoop.MakePrefab(exit);
        brush.exitPrefab = exit;

        // Each spawn list is an asset whose array is replaced here: one to three random boxes, two
        // to four of the first enemy config, and one to three barrels. First() throws if enemyCfgs
        // is empty.
        brush.spawnBoxOptions = Asset<SpawnBoxCfgList>("SpawnBoxes 1-2");
        brush.spawnBoxOptions.boxes = new[] { new SpawnBoxCfg { boxPrefab = randomBox.boxPrefab, minSpawnCount = 1, maxSpawnCount = 3 } };
        brush.spawnOptions = Asset<SpawnEnemyCfgList>("SpawnEnemies 1-2");
        brush.spawnOptions.enemys = new[] { new SpawnEnemyCfg { enemyCfg = enemyCfgs.First(), minSpawnCount = 2, maxSpawnCount = 4 } };
        brush.spawnObjOptions = Asset<SpawnObjCfgList>("SpawnObjs 1-2");
        brush.spawnObjOptions.objs = new[] { new SpawnObjCfg { objCfg = barrel, minSpawnCount = 1, maxSpawnCount = 3 } };

        // An ad box placed by ChooseAdsBoxCfg (only while an ad is ready).
        var spawner = Go("AdsBoxSpawner", t).AddComponent<BoxSpawner>();
        // A single entry with weight 1, so every choice lands on the ad box prefab.
        var choose = Asset<ChooseAdsBoxCfg>("ChooseAdsBoxCfg");
        choose.prefabs = new[] { new WeightBox { prefab = AdsBoxPrefab(), weight = 1 } };
        spawner.cfg = choose;
        // The only target is cell (20, 17), which lies inside the 40 by 40 generated area.
        spawner.m_Targets = new System.Collections.Generic.List<Vector3Int> { new Vector3Int(20, 17, 0) };
        return Prefab(map);
    }

    /// <summary>The generated map's counts: painted tiles, born point, prefabs placed, spawns alive.</summary>
    public static string GeneratedInfo(MapManager map) {
        // Maps without a generator yield an empty string, and MiscShow drops empty lines before
        // joining.
        if (map.levelGenerator == null) return "";
        // Everything counted below is read from the StaticObjs child. Only enemies are searched
        // across the whole map.
        var st = map.transform.Find("StaticObjs");
        // Counts only the direct children whose name starts with the prefix, compared ordinally.
        // For example, "House(Clone)" counts for "House", but a house nested one level deeper does
        // not.
        int Named(string n) => st.Cast<Transform>().Count(c => c.name.StartsWith(n, StringComparison.Ordinal));
        // Floors each coordinate separately. For example, local (3.7, -0.2) prints as "(3, -1)".
        string Cell(Vector3 p) => "(" + Mathf.FloorToInt(p.x) + ", " + Mathf.FloorToInt(p.y) + ")";
        // The born point is shown both as a world position and as a local cell. Boxes exclude
        // AdsBox, so the ad box spawner's box is not counted with the generated ones.
        return "generated: seed " + map.levelGenerator.mapSetting.seed + " born " + Pos(map.bornPt.position) + " at cell " + Cell(map.bornPt.localPosition)
            + " exit at cell " + Cell(st.Find("Exit(Clone)").localPosition) + " houses " + Named("House") + " trees " + Named("Tree") + " blocks " + Named("Block")
            + " | boxes " + st.GetComponentsInChildren<global::Box>().Count(b => !(b is AdsBox))
            + " enemies " + map.GetComponentsInChildren<EnemyController>().Length
            + " objects " + st.GetComponentsInChildren<ObjExplode>().Length;
    }

    // ---------------- ads and analytics ----------------

    static AdsBox adsBoxPrefab;

    /// <summary>
    /// Both the generated map and the first map share this cached prefab. It is rebuilt when
    /// nothing is cached yet or when the cached box belongs to a different gameStatus than the
    /// current one.
    /// </summary>
    static AdsBox AdsBoxPrefab() {
        if (adsBoxPrefab != null && adsBoxPrefab.gameStatus == gameStatus) return adsBoxPrefab;
        var go = Go("AdsBox");
        // The box goes on the "Key" layer rather than the default one.
        go.layer = LayerMask.NameToLayer("Key");
        go.AddComponent<SpriteRenderer>().sprite = Blank("AdsBox");
        Box(go, 1, 1, true);
        go.AddComponent<AudioSource>();
        var anim = go.AddComponent<Animator>();
        // The "play" state runs for 0.3 s and calls OnOpenFinish at 0.3 s, which is the end of the
        // clip.
        anim.AddState("play", "Base Layer.Open", 0.3f, new AnimationEvent { functionName = "OnOpenFinish", time = 0.3f });
        var ba = go.AddComponent<AdsBoxAnim>();
        ba.spR = go.GetComponent<SpriteRenderer>();
        ba.openSprite = Blank("AdsBox open");
        var box = go.AddComponent<AdsBox>();
        // EButtonNote is not added in this method, so it must already be on the object after the
        // calls above. Otherwise GetComponent returns null and this line throws.
        go.GetComponent<EButtonNote>().showNoteStream = eButtonNote;
        box.ItemPlacePt = Go("ItemPlacePt", go.transform).transform;
        box.ItemPlacePt.localPosition = new Vector3(0, -1, 0);
        box.priceText = Text<TextMeshPro>("AdsBoxPrice", go.transform);
        box.boxAudioCfg = Asset<BoxAudioCfg>("AdsBoxAudio");
        box.boxAudioCfg.openedAudioClip = Clip("ads box open");
        box.boxAudioCfg.failedAudioClip = Clip("ads box failed");
        // The box is tied to the current gameStatus, which is what the cache check above compares.
        box.gameStatus = gameStatus;
        box.adsType = AdsType.AdBox;
        var reward = Asset<AdsBoxReward>("AdsBoxReward");
        reward.localPlayer = localPlayer;
        box.rewardInterface = reward;
        box.nameKey = "AdBox";
        box.desKey = "AdBox_desc";
        box.itemDes = itemDes;
        // Stores the new prefab in the cache and returns it in one step.
        return adsBoxPrefab = Prefab(box);
    }

    /// <summary>
    /// Adds to the first map one spawn point holding a single ad box at local (14.5, 2.5), and one
    /// AdDoor at (8.5, 10.5) with its config, animator, target and item note.
    /// </summary>
    static partial void FirstMapAds(MapManager map) {
        // The ad box drops an owned weapon, so the default gun needs its pickup too.
        if (defaultWeapon.itemOnMapPrefab == null) defaultWeapon.itemOnMapPrefab = Pickup<WeaponOnMap>("PistolPickup");
        var pt = Go("AdsBoxSpawnPt", map.transform).AddComponent<AdsBoxSpawnPt>();
        // One box on the map, matching the single position in boxList.
        pt.boxOnMapCount = 1;
        pt.randomBoxCfg = Asset<RandomBoxCfg>("AdsRandomBoxCfg");
        pt.randomBoxCfg.boxPrefab = AdsBoxPrefab();
        var p = Go("AdsBoxPt", pt.transform).transform;
        p.localPosition = new Vector3(14.5f, 2.5f, 0);
        pt.boxList = new[] { p };

        var door = Door<AdDoor>(map, "AdDoor", 8.5f, 10.5f);
        door.pressEKey = true;
        door.cfg = DoorCfg("AdDoorCfg");
        // The door config is marked as a cover door.
        door.cfg.isCover = true;
        door.gameStatus = gameStatus;
        door.anim = door.gameObject.AddComponent<Animator>();
        // The door's "open" state lasts 0.5 s.
        door.anim.AddState("open", "Base Layer.Open", 0.5f);
        door.localPlayer = localPlayer;
        door.targetPos = Go("AdDoorTarget", door.transform).transform;
        // The door's target point sits one unit above the door.
        door.targetPos.localPosition = new Vector3(0, 1, 0);
        door.moveAxis = moveAxis;
        door.nameKey = "AdDoor";
        door.desKey = "AdDoor_desc";
        door.itemDes = itemDes;
    }

    /// <summary>
    /// Adds ads, analytics and the shared value assets to the main scene, and registers MiscShow.
    /// MenuExtras later reads diamonds and rotateAgain, so this method must run before the menu is
    /// built, or those rewards get null values.
    /// </summary>
    static partial void MainExtras(Transform root) {
        // The shake camera is sized like the main one, so switching to it keeps the view.
        root.Find("VCams/ShakeVCam").gameObject.AddComponent<PixelDensityVCamera>();
        var ads = Go("Ads", root);
        adsManager = ads.AddComponent<AdsManager>();
        adsYomob = Go("AdsYomob", ads.transform).AddComponent<AdsYomob>();
        // The ad list has three entries in this order: the component created just above, NoAds,
        // and AdsUnity.
        adsManager.ads = new AdsBase[] { adsYomob, Go("NoAds", ads.transform).AddComponent<NoAds>(), Go("AdsUnity", ads.transform).AddComponent<AdsUnity>() };
        analytics = Go("AnalyticManager", root).AddComponent<AnalyticManager>();
        analytics.levelModel = levelModel;
        analytics.gameStatus = gameStatus;
        analytics.localPlayer = localPlayer;
        analytics.defaultAdsEnable = true;
        diamonds = Asset<IntValue>("diamonds");
        score = Asset<IntValue>("score");
        // The score asset starts at 30. DiamondReward later links this same asset as its score
        // value.
        score.prop.Value = 30;
        rotateAgain = Asset<AdsRotateAgain>("AdsRotateAgain");
        fireJoystickSwitch = Asset<IntValue>("fireJoystickSwitch");

        // From here on, MiscShow runs with each readout.
        showLines.Add(MiscShow);
    }

    /// <summary>
    /// Builds one line per source that currently exists: the generated map, ads, the network
    /// player, the camera, sound and widgets. Any empty line is removed before the lines are joined
    /// with newlines.
    /// </summary>
    static string MiscShow() {
        var lines = new System.Collections.Generic.List<string>();
        var gm = GameManager.Instance;
        // Reports the current map of the GameManager only when both the manager and its current
        // map exist.
        if (gm != null && gm.mapDispatch.current != null) lines.Add(GeneratedInfo(gm.mapDispatch.current));
        if (adsManager != null) {
            // Takes the first AdsBox whose object is active in the hierarchy. With none active,
            // the ads line shows only diamonds and the rotate count.
            var box = EngineLoop.AllObjects.Select(g => g.GetComponent<AdsBox>()).FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
            lines.Add("ads:" + (box != null ? " ad box at " + Pos(box.transform.position) + " |" : "")
                + " diamonds " + diamonds.prop.Value + " rotate again " + rotateAgain.rotateCount.Value);
        }
        if (netManager != null && netManager.isNetworkActive) {
            // Takes the first WeaponManagerNet found. It reads the WeaponManager on the same
            // object, which NetPlayer adds alongside it.
            var np = EngineLoop.AllObjects.Select(g => g.GetComponent<WeaponManagerNet>()).FirstOrDefault(n => n != null);
            if (np != null) {
                var wm = np.GetComponent<WeaponManager>();
                lines.Add("net player: " + np.name + " local " + np.isLocalPlayer + " weapons " + string.Join(", ", wm.weaponList.Select(w => w.cfg.name))
                    + (wm.weapon.Value != null ? " | current " + wm.weapon.Value.cfg.name : "")
                    + " | fire axis " + Pos(wm._FireAxis.Value) + " press " + wm._FirePress.Value);
            }
        }
        var sw = VCamSwitch.Instance;
        if (sw != null) {
            var cam = main != null ? main.GetComponentInChildren<Camera>() : null;
            // Whichever virtual camera is active is reported: the shake camera when its object is
            // active, otherwise the main one.
            var active = sw.ShakeVcam.gameObject.activeSelf ? sw.ShakeVcam : sw.mainVcam;
            // The noise shown is the shake camera's profile, whichever camera is active. The
            // format below reads PositionNoise[0], so that profile needs at least one entry.
            var n = sw.ShakeVcam.GetComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile;
            // Invariant culture keeps decimal points as dots in the readout on every system
            // locale.
            lines.Add(string.Format(CultureInfo.InvariantCulture, "camera: {0} follows {1} lens {2:0.###} | camera size {3:0.###} | shakes {4} noise {5} x {6:0.##} y {7:0.##}",
                active.name, active.Follow != null ? active.Follow.name : "nothing", active.m_Lens.OrthographicSize,
                cam != null ? cam.orthographicSize : 0, shakeSignal.prop.Value, n.name, n.PositionNoise[0].X.Amplitude, n.PositionNoise[0].Y.Amplitude));
        }
        if (main != null) {
            var bgm = main.BgmAudioSource;
            float music, sfx;
            mixer.GetFloat("musicVol", out music);
            mixer.GetFloat("sfxVol", out sfx);
            var sm = SoundManager.Instance;
            // The Body AudioSource is the one PlayerExtras adds. Its lastPlayed clip shows the
            // last jump or hit sound.
            var body = mainPlayer != null ? mainPlayer.transform.Find("Body").GetComponent<AudioSource>() : null;
            lines.Add(string.Format(CultureInfo.InvariantCulture, "sound: bgm {0} vol {1:0.##} | sfx {2} | player {3} | mixer music {4} sfx {5}",
                bgm.clip != null ? bgm.clip.name : "none", bgm.volume, sm != null && sm.audioSource.lastPlayed != null ? sm.audioSource.lastPlayed.name : "none",
                body != null && body.lastPlayed != null ? body.lastPlayed.name : "none", music, sfx));
        }
        // Collects the direct children of any object named "Widgets" (built in the game scene) or
        // "PlayerWidgets" (built on the player).
        var w = EngineLoop.AllObjects.Where(g => g.transform.parent != null && (g.transform.parent.name == "Widgets" || g.transform.parent.name == "PlayerWidgets")).ToList();
        if (w.Count > 0)
            lines.Add("widgets: " + string.Join(", ", w.Select(g => g.name + " " + On(g)
                + (g.GetComponent<PlayerEffectSwitch>() != null || g.name.EndsWith("Fx") ? string.Format(CultureInfo.InvariantCulture, " scale {0:0.#}", g.transform.localScale.x) : "")
                + (g.GetComponent<FollowPosition>() != null ? " at " + Pos(g.transform.position) : "")
                + (g.GetComponent<ShowDirection>() != null ? string.Format(CultureInfo.InvariantCulture, " angle {0:0}", g.transform.localRotation.eulerAngles.z) : "")
                + (g.GetComponent<Warning>() != null ? string.Format(CultureInfo.InvariantCulture, " flash {0:0.##} alpha {1:0.##}", g.GetComponent<Warning>().material.GetFloat("_FlashAmount"), g.GetComponent<Warning>().material.color.a) : ""))));
        // Sections that produced nothing leave no blank lines behind.
        return string.Join("\n", lines.Where(l => l.Length > 0));
    }

    // ---------------- the menu's extras ----------------

    static partial void MenuExtras(Transform root) {
        // The network HUD, opened by the Multi button (as the lobby would be).
        var hud = Go("NetworkHUD", root);
        // The HUD stays hidden until the Multi button under the menu root is clicked. That button
        // must exist, or Find returns null and the next line throws.
        hud.SetActive(false);
        root.Find("Multi").GetComponent<Button>().onClick.AddListener(() => hud.SetActive(true));
        netManager = hud.AddComponent<MyNetworkManager>();
        netManager.gameStatus = gameStatus;
        // Every player the network manager spawns comes from the NetPlayer prefab built below.
        netManager.playerPrefab = NetPlayer();
        Btn("Host", hud.transform, () => netManager.StartHost());
        // Builds one weapon slot for the default weapon and one for the second weapon, named
        // "Slot" plus the config name. All slots share the selectWeaponId value.
        foreach (var wcfg in new[] { defaultWeapon, secondWeapon }) {
            var slot = Btn("Slot" + wcfg.name, hud.transform).gameObject.AddComponent<WeaponOnUI>();
            slot.button = slot.GetComponent<Button>();
            slot.cfg = wcfg;
            slot.selectWeaponId = selectWeaponId;
            slot.pic = Img("Pic", slot.transform);
            slot.countTxt = Text<TextMeshProUGUI>("Count", slot.transform);
            slot.selectObj = Go("Selected", slot.transform);
        }

        // Ad buttons with rewards, and the debug buttons of TestAds.
        AdsBtn("AdsDiamond", root, AdsType.relive, DiamondReward());
        AdsBtn("AdsRotate", root, AdsType.end, rotateAgain);
        // Each TestAds method gets its own button under the TestAds object.
        var test = Go("TestAds", root).AddComponent<TestAds>();
        Btn("LoadAds", test.transform, test.LoadAds);
        Btn("ShowAd", test.transform, test.ShowAd);
        Btn("ShowTestAd", test.transform, test.ShowTestAd);
        Btn("ShowAd1", test.transform, test.ShowAd1);
        Btn("ShowTestAd1", test.transform, test.ShowTestAd1);
        Btn("ShowAd2", test.transform, test.ShowAd2);
        Btn("ShowTestAd2", test.transform, test.ShowTestAd2);
    }

    /// <summary>
    /// Links the reward to the diamonds and score assets as they are when this runs, so MainExtras
    /// must have created them first.
    /// </summary>
    static AdsEarnDiamond DiamondReward() {
        var r = Asset<AdsEarnDiamond>("AdsEarnDiamond");
        r.earnValue = diamonds;
        r.scoreVale = score;
        return r;
    }

    /// <summary>
    /// Creates a plain button and puts an AdsButton on the same object, which holds the button, its
    /// ad type and the reward to grant.
    /// </summary>
    static void AdsBtn(string name, Transform root, AdsType type, IAdsReward reward) {
        var b = Btn(name, root);
        var ab = b.gameObject.AddComponent<AdsButton>();
        ab.adsBtn = b;
        ab.adsType = type;
        ab.rewardInterface = reward;
    }

    /// <summary>The weapon the networked player owns besides the default gun (as its prefab would list it).</summary>
    public class NetLoadout : MonoBehaviour {
        /// <summary>
        /// On Start, adds the second weapon with count 1 to the WeaponManager on the same object.
        /// NetPlayer adds both components.
        /// </summary>
        void Start() { GetComponent<WeaponManager>().AddWeapon(secondWeapon, 1); }
    }

    /// <summary>
    /// The prefab the network manager spawns. It is wired to the shared fire axis, fire press,
    /// weapon selection and joystick switch, with the default gun and a NetLoadout for the second
    /// weapon.
    /// </summary>
    static GameObject NetPlayer() {
        var go = Go("NetPlayer");
        go.AddComponent<WeaponManager>();
        var net = go.AddComponent<WeaponManagerNet>();
        net.playerFireAxis = fireAxis;
        net.firePress = firePress;
        net.selectWeaponId = selectWeaponId;
        net.weaponFireJoystickSwitch = fireJoystickSwitch;
        net.defaultGun = defaultWeapon;
        go.AddComponent<NetLoadout>();
        AddInput(go);
        EngineLoop.MakePrefab(go);
        return go;
    }

    // ---------------- camera, sound and widgets ----------------

    static partial void PlayerExtras(GameObject player) {
        // The player's Body must already have an Animator. An AudioSource is added here so the
        // state sounds have somewhere to play.
        var body = player.transform.Find("Body");
        body.gameObject.AddComponent<AudioSource>();
        var anim = body.GetComponent<Animator>();
        // Jump and Hit each get their own SoundStateBehaviour, attached to those animator states.
        anim.AddBehaviour(Sound("jump sound"), "Base Layer.Jump");
        anim.AddBehaviour(Sound("hit sound"), "Base Layer.Hit");

        var w = Go("PlayerWidgets", player.transform);
        // The move arrow reads the shared moveAxis. MiscShow prints its z angle.
        var arrow = Go("MoveArrow", w.transform).AddComponent<ShowDirection>();
        arrow.playerMoveAxis = moveAxis;
        // firePress switches between FireFx and IdleFx.
        var fx = w.AddComponent<PlayerEffectSwitch>();
        fx.signal = firePress;
        fx.onObj = Go("FireFx", w.transform);
        fx.offObj = Go("IdleFx", w.transform);
        // The E-button bubble over the player: shown with the note, flashes and fades, closes at its clip's end.
        var bubble = Go("EBubble", w.transform);
        // The bubble starts inactive. PlayerEffectToggle shows it when eButtonNote fires.
        bubble.SetActive(false);
        var toggle = w.AddComponent<PlayerEffectToggle>();
        toggle.signal = eButtonNote;
        toggle.effect = bubble;
        var warn = bubble.AddComponent<Warning>();
        // MiscShow reads this material's "_FlashAmount" value and its colour alpha.
        warn.material = new Material { name = "BubbleMat" };
        var banim = bubble.AddComponent<Animator>();
        // The 1.5 s "Pop" state calls FlashAndFade with 1 at its start and OnEnd when it finishes.
        banim.AddState("play", "Base Layer.Pop", 1.5f,
            new AnimationEvent { functionName = "FlashAndFade", floatParameter = 1f, time = 0f },
            new AnimationEvent { functionName = "OnEnd", time = 1.5f });
        // AnimEndClose and AutoPlay are both added to the bubble.
        bubble.AddComponent<AnimEndClose>();
        bubble.AddComponent<AutoPlay>();
    }

    /// <summary>
    /// Creates a fresh state behaviour holding the named clip, one instance per call.
    /// </summary>
    static SoundStateBehaviour Sound(string clip) {
        var s = ScriptableObject.CreateInstance<SoundStateBehaviour>();
        s.clip = Clip(clip);
        return s;
    }

    /// <summary>
    /// Adds the follow camera with fire noise, a map camera that follows mainPlayer, and the
    /// on-screen widgets with their signals. mainPlayer must exist before this runs.
    /// </summary>
    static partial void GameSceneExtras(Transform root) {
        var vcam = Go("GameVCam", root);
        var vc = vcam.AddComponent<CinemachineVirtualCamera>();
        vcam.AddComponent<SetVCamFollow>();
        vcam.AddComponent<CinemachineBasicMultiChannelPerlin>();
        // The fire button's event sets the fire noise profile.
        var noise = vcam.AddComponent<VirtualCamraNoise>();
        noise.vcam = vc;
        noise.fire = Noise();
        // Only true values of firePress trigger SetNoise. AddTo ties the subscription to the noise
        // component, so it is disposed when that object is destroyed.
        firePress.prop.Where(b => b).Subscribe(_ => noise.SetNoise()).AddTo(noise);
        var mapCam = Go("MapCamera", root);
        mapCam.AddComponent<Camera>();
        var follow = mapCam.AddComponent<BasicCameraFollow>();
        follow.followTarget = mainPlayer.gameObject;

        var w = Go("Widgets", root);
        var e = w.AddComponent<BoolValueSwitch>();
        e.signal = eButtonNote;
        e.onObj = Go("ENoteOn", w.transform);
        e.offObj = Go("ENoteOff", w.transform);
        // bossHp drives the NoBoss object through this toggle.
        var noBoss = w.AddComponent<FloatValueLessThanZeroToggle>();
        noBoss.signal = bossHp;
        noBoss.effect = Go("NoBoss", w.transform);
        // shakeSignal drives the CamSteady object through this toggle.
        var steady = w.AddComponent<IntValueEqualZeroToggle>();
        steady.signal = shakeSignal;
        steady.effect = Go("CamSteady", w.transform);
        var stick = w.AddComponent<WeaponFireJoystickSwitch>();
        stick.signal = fireJoystickSwitch;
        // Two stick objects, one for each value of fireJoystickSwitch.
        stick.objs = new[] { Go("FireStick0", w.transform), Go("FireStick1", w.transform) };
        var slider = Go("FireStickMode", root).AddComponent<Slider>();
        // With a maximum of 1 and whole numbers, the slider only gives 0 or 1. The cast writes
        // that value straight into fireJoystickSwitch.
        slider.maxValue = 1;
        slider.wholeNumbers = true;
        slider.onValueChanged.AddListener(v => fireJoystickSwitch.prop.Value = (int)v);
        // The marker follows the playerPos stream. MiscShow prints its position.
        Go("PlayerMarker", w.transform).AddComponent<FollowPosition>().posStream = playerPos;
    }
}
