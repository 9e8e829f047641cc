/*
 * Checks the scene flow with host commands: the splash giving way to the menu with its scrolling
 * cover and music, starting a game, moving through doors and the lift with its cutscene, and
 * passing every exit door to the End scene and back to the menu. Each check reads the active scene
 * name, the Host.Show text or the shared models in World and DataStore.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Launch, menu, new game, doors, cutscenes, chapters, end.</summary>
public class FlowTests : GameTest {
    [Fact]
    public void LaunchShowsTheMenuWithItsCoverAfterTheSplash() {
        // After three seconds the splash is still up, and by four seconds the Menu scene is
        // active.
        Run("wait 3");
        Assert.NotEqual("Menu", SceneManager.ActiveSceneName);
        Run("wait 1");
        var show = Host.Show();
        Assert.Equal("Menu", SceneManager.ActiveSceneName);
        Assert.Contains("buttons: Start, Continue, Multi", show);
        // A cloud's x must fall over one second of game time, which shows the cover scrolls left.
        var cloud = Object.FindObjectsOfType<CoverScrollObj>().First();
        float x = cloud.transform.position.x;
        Run("wait 1");
        Assert.True(cloud.transform.position.x < x);
        // Each level model plays its level's BGM on MainManager's source through AudioClipVolume.
        var bgm = MainManager.Instance.BgmAudioSource;
        // Single finds the one clip entry that matches the clip now playing, and its volume must
        // equal the source's volume.
        var pick = World.multiLevelModel.levels[0].bgm.clips.Single(c => c.clip == bgm.clip);
        Assert.Equal(pick.volume, bgm.volume);
    }

    [Fact]
    public void StartPutsALevelZeroPlayerWithTheDefaultWeaponOnTheFirstMap() {
        StartGame();
        var show = Host.Show();
        Assert.Equal("Game", SceneManager.ActiveSceneName);
        Assert.Contains("map: Map 1-1(Clone)", show);
        Assert.Contains("hp 100/100", show);
        Assert.Contains("level 0 exp 0", show);
        Assert.Contains("current Pistol", show);
        Assert.Same(MainPlayer.Instance.transform, VCamSwitch.Instance.mainVcam.Follow);
    }

    [Fact]
    public void DoorsEnterSubMapsGoBackAndTheLiftLeavesTheLevelThroughTheCutscene() {
        StartGame();
        // SubDoor needs the e key after goto, while BackDoor, NormalDoor and Lift act as soon as
        // the player arrives.
        Run("goto SubDoor", "e", "wait 0.5");
        Assert.Contains("map: SubMap(Clone)", Host.Show());
        Run("goto BackDoor", "wait 0.5");
        Assert.Contains("map: Map 1-1(Clone)", Host.Show());
        Run("goto NormalDoor", "wait 0.2");
        // NormalDoor adds NearRoom next to the current map instead of replacing it.
        Assert.Contains("+ NearRoom(Clone)", Host.Show());
        Run("goto Lift");
        // The lift pauses the game at once. Three seconds later the next level's title shows and
        // both travel counters read 1.
        Assert.Equal(GameState.Pause, World.gameStatus.gameState.Value);
        Run("wait 3");
        Assert.Contains("LevelText=\"1 - 2\"", Host.Show());
        Assert.Equal(1, World.levelModel.travelBossCount.Value);
        Assert.Equal(1, DataStore.Instance.travelTime);
        Run("wait 3");
        Assert.Contains("map: Map 1-2(Clone)", Host.Show());
    }

    [Fact]
    public void PassingEveryLevelDoorEndsTheGameAndReturnBringsBackTheMenu() {
        StartGame();
        for (int i = 0; i < 8; i++) {
            // Each of the first seven doors gets 4 s to change maps and the eighth only 1 s. After
            // the third door the chapter number is 1.
            Run("goto ExitDoor", i < 7 ? "wait 4" : "wait 1");
            if (i == 2) Assert.Equal(1, World.levelModel.chapterNum.Value);
        }
        Assert.Equal("End", SceneManager.ActiveSceneName);
        // The Return button is absent at first and can be clicked after three seconds.
        Assert.DoesNotContain("Return", Host.Show());
        Run("wait 3");
        Run("click Return", "wait 1");
        Assert.Equal("Menu", SceneManager.ActiveSceneName);
        // Going back to the menu resets the chapter to 0.
        Assert.Equal(0, World.levelModel.chapterNum.Value);
    }
}
