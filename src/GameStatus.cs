using System;
using UnityEngine;
using UniRx;

/// <summary>
/// The game's state, shared by every scene. Each change is also published on MessageBroker.Default
/// for the receivers of GameState messages.
/// </summary>
[CreateAssetMenu(fileName = "GameStatus", menuName = "Data/GameStatus", order = 0)]
public class GameStatus : ScriptableObject {
    public ReactiveProperty<GameState> gameState = new ReactiveProperty<GameState>();

    /// <summary>
    /// True from the first level of a run until the next Restart; GameManager reports a game start
    /// when it is false.
    /// </summary>
    [NonSerialized] public bool runStarted;

    IDisposable publishing;

    /// <summary>
    /// Ticks once a frame while the state is InLevel.
    /// </summary>
    public IObservable<Unit> stayStream {
        get {
            return Observable.EveryUpdate()
                .Where(_ => gameState.Value == GameState.InLevel)
                .Select(_ => Unit.Default);
        }
    }

    public void Init() {
        if (publishing != null) {
            publishing.Dispose();
        }
        runStarted = false;
        gameState.Value = GameState.Pause;
        publishing = gameState.Subscribe(s => {
            if (s == GameState.Restart) {
                runStarted = false;
            }
            MessageBroker.Default.Publish(s);
        });
    }
}
