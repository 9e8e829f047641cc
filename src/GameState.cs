/// <summary>
/// States of the game; GameStatus holds the current one and publishes every change.
/// </summary>
public enum GameState {
    Pause,
    InLevel,
    InLevelPause,
    EndWin,
    EndLose,
    Restart,
    PreLoading,
    Loading,
    PostLoading
}
