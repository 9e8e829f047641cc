using System;
using UnityEngine;
using UniRx;

/// <summary>
/// Lives in the Game scene only: starts the level on the map MainManager built, takes the player
/// through doors and goes back to the menu on Restart.
/// </summary>
public class GameManager : MonoBehaviour {
    public static GameManager Instance;

    public MapDispatch mapDispatch;
    public GameStatus gameStatus;
    public GameUI gameUI;

    void Awake() {
        Instance = this;
    }

    void Start() {
        // Deferred a frame so every subscriber has seen Restart before the menu load sets PreLoading.
        gameStatus.gameState.Where(s => s == GameState.Restart)
            .Subscribe(_ => {
                Observable.TimerFrame(1).Subscribe(__ => BackToMenu()).AddTo(this);
            })
            .AddTo(this);
    }

    void OnDestroy() {
        if (Instance == this) {
            Instance = null;
        }
    }

    void BackToMenu() {
        if (MainManager.Instance != null) {
            MainManager.Instance.SwitchMenu();
        }
    }

    /// <summary>
    /// map is already placed with its born point on the player.
    /// </summary>
    public void StartWith(MapManager map) {
        mapDispatch.Reset();
        mapDispatch.EnterMap(map, map.bornPt.position);
        // A boss map's AfterEnter pauses the game for its intro, which then starts play itself.
        bool paused = gameStatus.gameState.Value == GameState.Pause;

        if (gameUI != null && MainPlayer.Instance != null) {
            gameUI.Init(MainPlayer.Instance.player);
        }

        if (!gameStatus.runStarted) {
            gameStatus.runStarted = true;
            if (AnalyticManager.Instance != null) {
                AnalyticManager.Instance.OnGameStart();
            }
        }

        // MainManager sets PostLoading right after this returns, so play starts a frame later (or the
        // intro's pause comes back), unless something else (a door, a restart) has changed the state.
        Observable.TimerFrame(1)
            .Subscribe(_ => {
                if (gameStatus.gameState.Value == GameState.PostLoading) {
                    gameStatus.gameState.Value = paused ? GameState.Pause : GameState.InLevel;
                }
            })
            .AddTo(this);
    }

    /// <summary>
    /// With a target the player enters that pre-built map at pos; without one the player leaves
    /// the level through cfg.
    /// </summary>
    public void EnterDoor(MapManager target, Vector3 pos, MapDoorCfg cfg) {
        if (target != null) {
            mapDispatch.EnterMap(target, pos);
            return;
        }
        // Reported before EnterSceneDoor moves the travel count on, so the id matches the level's
        // start report.
        if (AnalyticManager.Instance != null) {
            AnalyticManager.Instance.OnLeaveMap();
        }
        if (MainManager.Instance != null) {
            MainManager.Instance.EnterSceneDoor(cfg);
        }
    }
}
