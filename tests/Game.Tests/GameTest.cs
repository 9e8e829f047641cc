using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test resets the engine and builds a fresh world (the host's, as README's start command
/// does) with its own temp save folder, then drives it with the host's typed commands.
/// </summary>
public abstract class GameTest : IDisposable {
    readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly string saveDir;

    protected GameTest() : this(null) { }

    protected GameTest(string dir) {
        saveDir = dir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        Console.SetOut(log);
        Host.Boot();
    }

    /// <summary>Runs host commands, one a line; returns what they printed.</summary>
    protected string Run(params string[] lines) {
        var sb = new System.Text.StringBuilder();
        foreach (var l in lines) sb.Append(Host.Run(l));
        return sb.ToString();
    }

    /// <summary>Launch, then the menu's Start: the player stands on the first map, InLevel.</summary>
    protected void StartGame() {
        Run("wait 4", "click Start", "wait 2");
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
    }

    protected PlayerControl Player => MainPlayer.Instance.player;

    public virtual void Dispose() {
        EngineLoop.Reset();
        Console.SetOut(stdout);
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }
}
