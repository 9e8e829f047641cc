/*
 * Persistent hub. On startup it loads saved data and settings, sets up the dictionaries and both
 * level models, applies the stored mixer volumes and, after a delay, opens the menu. Every scene
 * change goes through SwitchScene. It marks the game as preloading, waits briefly and loads the
 * scene. It then unloads unused assets and places the requested map at the player. Doors and cut
 * scenes take maps from whichever level model the single-mode flag selects. nextMap carries the
 * chosen map from the cut scene to OnCutSceneEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Audio;

using UniRx;

public class MainManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake; other scripts reach the manager through this static reference.
    /// </summary>
    public static MainManager Instance;

    public DataStore dataStoreTemple;
    public DataStoreLogin loginStoreTemple;

    public MapManager mapCoverPrefab;
    public LevelModel levelModel;
    public LevelModel MultilLevelModel;

    public GameStatus gameStatus;
    public FloatValue bossHp;

    public ItemDic itemDic;
    public WeaponDic weaponDic;
    public ItemDic itemAndWeaponDic;
    public I18n i18nDic;

    public AudioSource BgmAudioSource;
    public AudioSource effAudioSource;

    public List<PlayerControl> players = new List<PlayerControl>();

    public BoolValue isSingleMode;
    public BoolValue fixJoyStickValue;
    public BoolValue handFocusValue;
    public BoolValue enable8dirValue;

    public WeaponCfg defaultWeapon;

    public BindObjs bindObjs;

    public AudioMixer mixer;

    public string testDay = string.Empty;

    protected void Awake() {
        // The object survives scene loads, so its audio sources and subscriptions persist across
        // the Menu, Game and End scenes.
        DontDestroyOnLoad(gameObject);
        Instance = this;

        // Config loads first because LoadSetting reads the values that LoadFromJSONorDefault
        // places in DataStore.Instance.
        LoadConfig();
        gameStatus.Init();

        itemDic.Init();
        weaponDic.Init();
        i18nDic.Init();

        InitLevelModel();
        
        InitVolume();

        // After splash scene needless
        Observable.Timer(TimeSpan.FromSeconds(3.5F))
            .Subscribe(_ => {
                // Fires once, 3.5 seconds after Awake.
                SwitchMenu();
            });
    }

    private void InitVolume() {
        // A missing preference yields 0, which goes to the mixer as is; the mixer must expose
        // parameters named musicVol and sfxVol.
        var musicVol = PlayerPrefs.GetFloat("musicVol", 0);
        mixer.SetFloat("musicVol", musicVol);

        var sfxVol = PlayerPrefs.GetFloat("sfxVol", 0);
        mixer.SetFloat("sfxVol", sfxVol);
    }

    public void PlayAudioClip(AudioClip audioClip) {
        // The clip is skipped when no effect source is assigned or when this object is inactive.
        if (effAudioSource != null && gameObject.activeSelf) {
            effAudioSource.PlayOneShot(audioClip);
        }
    }

    public void SwitchMenu() {
        SwitchScene("Menu", mapCoverPrefab);
        // Re-enabled here because the End path and the multiplayer start deactivate the player.
        MainPlayer.Instance.gameObject.SetActive(true);
    }

    void InitLevelModel() {
        levelModel.Init();
        // ReactiveProperty replays its current value, so subscribing plays chapter 0's music at
        // once. Later clips play as the chapter's level changes. Both models share BgmAudioSource,
        // so whichever emits last is heard.
        levelModel.mapLevel.Subscribe(l => {
            l.bgm.Play(BgmAudioSource);
        });
        MultilLevelModel.Init();
        MultilLevelModel.mapLevel.Subscribe(l => {
            l.bgm.Play(BgmAudioSource);
        });
    }

    public void EnterSceneDoor(MapDoorCfg doorCfg) {
        // A repeatable door reopens a cover map without counting a trip. Any other door records
        // the trip, which may advance the chapter, before the cut scene.
        if (doorCfg.isRepeat) {
            EnterCutScene(doorCfg);
        } else {
            GetLevelModel().ChangeTravelTime();
            EnterCutScene();
        }
    }

    LevelModel GetLevelModel() {
        // The flag is read on every call, so flipping it switches which model the doors, cut
        // scenes and saves affect.
        return isSingleMode.prop.Value ? levelModel : MultilLevelModel;
    }

    public void EnterCutScene(MapDoorCfg doorCfg = null) {
        var model = GetLevelModel();
        // IsEnd becomes true once the chapter reaches the level count, for example chapter 3 with
        // 3 levels; the player is then hidden and the End scene loads.
        if (model.IsEnd()) {
            MainPlayer.Instance.gameObject.SetActive(false);
            SwitchScene("End", null);
        } else {
            // The real next map is chosen now and kept in nextMap. This scene only shows a cover
            // map, and OnCutSceneEnd later loads nextMap.
            nextMap = model.GetGameMap();
            if (doorCfg != null && doorCfg.isRepeat) {
                MapManager coverMap = doorCfg.GetCoverMap(nextMap.type);
                SwitchScene("Game", coverMap);
            } else {
                var mapType = nextMap.type;
                // On the first trip of chapter 1, the cover uses the FireBase variant instead of
                // the next map's own type.
                if (model.chapterNum.Value == 1 && model.travelBossCount.Value == 0) {
                    mapType = MapType.FireBase;
                }
                MapManager coverMap = model.mapLevel.Value.cutSceneDoor.GetCoverMap(mapType);
                SwitchScene("Game", coverMap);
            }
        }
    }

    /// <summary>
    /// Written by EnterCutScene and read by OnCutSceneEndOf; null until the first cut scene.
    /// </summary>
    MapManager nextMap;

    public void OnCutSceneEnd() {
        OnCutSceneEndOf(isSingleMode.prop.Value ? levelModel : MultilLevelModel);
    }

    void OnCutSceneEndOf(LevelModel model) {
        if (model.IsEnd()) {
            // Resetting the chapter to 0 also resets travelBossCount through the model's chapter
            // subscription.
            model.chapterNum.Value = 0;
        } else if (nextMap != null) {
            SwitchScene("Game", nextMap);
        } else {
            Debug.LogError("OnCutSceneEndOf nextMap null");
        }
    }

    protected void OnDestroy() {
        if (Instance != null) {
            Instance = null;
        }
    }

    public void InitStart() {
        // A new run clears boss health, chapter and trip count, starts the player at level 0 with
        // 0 experience, and gives one default weapon.
        bossHp.prop.Value = 0;

        levelModel.chapterNum.Value = 0;
        levelModel.travelBossCount.Value = 0;
        MainPlayer.Instance.Init(0, 0);

        SwitchScene("Game", GetLevelModel().GetGameMap());
        MainPlayer.Instance.player.weaponManager.AddWeapon(defaultWeapon, 1);
    }

    public void InitContinue() {
        bossHp.prop.Value = 0;

        levelModel.chapterNum.Value = DataStore.Instance.chapterNum;
        levelModel.travelBossCount.Value = DataStore.Instance.travelTime;
        // Progress is restored before the items are replayed, so the player is initialised when
        // AddOneItem hands items to it.
        MainPlayer.Instance.Init(DataStore.Instance.level, DataStore.Instance.exp);
        var idNums = DataStore.Instance.itemIdNumArray;
        Debug.Log("init continue");
        foreach(var idNum in idNums) {
            AddOneItem(idNum);
        }
        // A continued run resumes through a cut scene, so a cover map shows before the game map
        // loads.
        EnterCutScene();
    }

    public void InitMultiStart() {
        bossHp.prop.Value = 0;
        MainPlayer.Instance.gameObject.SetActive(false);
    }

    void AddOneItem(ItemIdAndNum idNum) {
        // Entries with zero or negative counts are skipped; types other than weapon, item or pet
        // are ignored.
        if (idNum.num <= 0) return;
        var cfg = itemAndWeaponDic.GetCfg(idNum.id);
        if (cfg.type == ItemType.Weapon) {
            var weaponCfg = cfg as WeaponCfg;
            MainPlayer.Instance.player.weaponManager.AddWeapon(weaponCfg, idNum.num);
        } else if (cfg.type == ItemType.Item) {
            MainPlayer.Instance.player.playerItem.AddItem(cfg, idNum.num);
        } else if (cfg.type == ItemType.Pet) {
            cfg.OnEatItem(MainPlayer.Instance.player, idNum.num);
        }
    }

    public void SwitchScene(string sceneName, MapManager map){
        // A request is dropped only while the state is PreLoading, that is during the 0.3-second
        // wait. Once loading starts the state is Loading, and a new request is accepted.
        if (gameStatus.gameState.Value == GameState.PreLoading) return;
        gameStatus.gameState.Value = GameState.PreLoading;

        // The player's movement mode is set before the load so that it matches the map's config.
        Observable.Timer(TimeSpan.FromSeconds(0.3))
            .Subscribe(_ => {
                SetPlayerMotion(map);
                SwitchSceneAsync(sceneName, map);
            });

    }

    void SetPlayerMotion(MapManager map) {
        // For a null map, as the End scene uses, players keep their current active state and
        // movement mode.
        if (map != null) {
            foreach(var player in players) {
                player.gameObject.SetActive(true);
                player.ChangeTo(map.cfg.playerMoveType);
            }
        }
    }

    public void SwitchSceneAsync(string nextSceneName, MapManager nextMap) {
        gameStatus.gameState.Value = GameState.Loading;
        // Last waits for the load to finish before unused assets are released and the map is
        // placed.
        SceneManager.LoadSceneAsync(nextSceneName)
            .ToObservable()
            .Last()
            .Subscribe(_ => {
                SceneUnload(nextSceneName, nextMap);
            });
    }

    void SceneUnload(string sceneName, MapManager nextMap) {
        Resources.UnloadUnusedAssets()
            .ToObservable()
            .Last()
            .Subscribe(_ => {
                UpdateScenePostload(sceneName, nextMap);
            });
    }

    void UpdateScenePostload(string sceneName, MapManager nextMap) {
        if (nextMap != null) {
            // The prefab is cloned and generated, then shifted so its birth point lands on the
            // player. With the player at (5,2) and bornPt local (1,1), the map root goes to (4,1).
            var map = Instantiate(nextMap);
            map.GenerateMap();
            var offset = map.bornPt.localPosition;
            map.transform.position = MainPlayer.Instance.playerPos.prop.Value - offset;
            // GameManager is started only in scenes whose names begin with Game.
            if (sceneName.StartsWith("Game") && GameManager.Instance != null) {
                GameManager.Instance.StartWith(map);
            }
        }
        // PostLoading marks this scene switch as finished.
        gameStatus.gameState.Value = GameState.PostLoading;
        UpdateSceneReady();
    }
    void UpdateSceneReady(){
        //performance optimize
        GC.Collect();
    }

    void LoadConfig() {
        DataStore.LoadFromJSONorDefault(dataStoreTemple);
        LoadSetting();

        DataStoreLogin.LoadFromJSONorDefault(loginStoreTemple);
    }

    void LoadSetting() {
        // Control settings are copied from the loaded save into the shared bool assets.
        fixJoyStickValue.prop.Value = DataStore.Instance.fixJoyValue;
        handFocusValue.prop.Value = DataStore.Instance.handFocusValue;
        enable8dirValue.prop.Value = DataStore.Instance.enable8dirValue;
    }


}
