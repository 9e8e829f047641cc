/*
 * Checks what outlives a restart. Relaunch calls Host.Boot again on the same save folder, and each
 * test sets state, relaunches and reads the state back through World, DataStore, PlayerPrefs or
 * the UI. Open and TextOf look scene objects up by name. TextOf assumes the object exists and has
 * a TMP_Text. Further tests cover the template values used when no save file exists, missing
 * translation keys, and the round ratio raised by finishing a game.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Save and continue, settings, localisation, guide, weapon frames.</summary>
public class SaveTests : GameTest {
    static bool Open(string name) => Host.FindObject(name) != null;
    static string TextOf(string name) => Host.FindObject(name).GetComponent<TMP_Text>().text;

    /// <summary>A new run of the start command on the same save folder.</summary>
    void Relaunch() => Host.Boot();

    [Fact]
    public void ProgressSavedAtADoorIsRestoredByContinue() {
        StartGame();
        Player.weaponManager.AddWeapon(World.secondWeapon, 2);
        Player.cfgCtrl.playerExp.Value = 25;
        var item = World.itemDic.cfgs.First(c => c.type == ItemType.Item);
        Player.playerItem.AddItem(item, 2);
        Run("goto ExitDoor", "wait 1");
        // Reaching the exit door writes SaveData. The level and exp read just after it are the
        // values Continue must restore.
        Assert.True(File.Exists(Utility.SavedDataPath("SaveData")));
        int level = Player.cfgCtrl.playerLevel.Value, exp = Player.cfgCtrl.playerExp.Value;

        Relaunch();
        Run("wait 4", "click Continue", "wait 5");
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        Assert.Equal(0, World.levelModel.chapterNum.Value);
        Assert.Equal(1, World.levelModel.travelBossCount.Value);
        // The chapter, boss count and map come back as the door saved them, not the template's
        // first map.
        Assert.Equal("Map 1-2(Clone)", GameManager.Instance.mapDispatch.current.name);
        Assert.Equal(level, Player.cfgCtrl.playerLevel.Value);
        Assert.Equal(exp, Player.cfgCtrl.playerExp.Value);
        // Pistol keeps count 1 while Shotgun has the 2 added above, in list order.
        Assert.Equal(new[] { "Pistol 1", "Shotgun 2" }, Player.weaponManager.weaponList.Select(w => w.cfg.name + " " + w.num.Value));
        Assert.Equal(2, Player.playerItem.itemCountDic[item.id].num.Value);
    }

    [Fact]
    public void SettingsChangedInThePauseMenuAreBackAfterARestart() {
        StartGame();
        Assert.Contains("move stick floating", Run("show"));
        // FixJoystick on turns the move stick from floating to fixed, and show reports the change
        // at once.
        Run("wait 0.3", "click pauseBtn", "click Setting", "slide MusicSlider -20", "toggle Dir8 on", "toggle AutoFocus off", "toggle FixJoystick on", "esc");
        Assert.Contains("move stick fixed", Run("show"));
        Relaunch();
        Assert.True(World.enable8dir.prop.Value);
        // Turning AutoFocus off is stored as handFocus being true.
        Assert.True(World.handFocus.prop.Value);
        World.mixer.GetFloat("musicVol", out float music);
        Assert.Equal(-20f, music);
        StartGame();
        Assert.Contains("move stick fixed", Run("show"));
        Run("wait 0.3", "click pauseBtn", "click Setting", "wait 0.1");
        Assert.True(Host.Find<UnityEngine.UI.Toggle>("Dir8").isOn);
        Assert.False(Host.Find<UnityEngine.UI.Toggle>("AutoFocus").isOn);
        Assert.Equal(-20f, Host.Find<UnityEngine.UI.Slider>("MusicSlider").value);
    }

    [Fact]
    public void ChineseSystemLanguageTranslatesLabelsAndShowsTheChineseEnd() {
        // The language is set before Relaunch so the boot reads it and uses the Chinese table and
        // zhFont.
        Application.systemLanguage = SystemLanguage.Chinese;
        Relaunch();
        StartGame();
        Run("wait 0.3", "click pauseBtn");
        Assert.Equal("暂停", TextOf("PauseTitle"));
        Assert.Equal(World.i18n.zhFont, Host.FindObject("PauseTitle").GetComponent<TMP_Text>().font);
        Run("click Back");
        World.main.SwitchScene("End", null);   // as the last door of the last chapter does
        Run("wait 1");
        // The End scene chooses its panel by system language, so only EndCn is open.
        Assert.True(Open("EndCn"));
        Assert.False(Open("EndEn"));
        Assert.Equal("你通关了，感谢游玩！", TextOf("EndTextCn"));
    }

    [Fact]
    public void GuideAdvancesWithNextAndShowsOnlyOnce() {
        StartGame();
        Assert.True(Open("GuideCanvas"));
        Assert.Equal("Drag the left stick to move", Host.FindObject("GuideStep0").GetComponent<UnityEngine.UI.Text>().text);
        Run("wait 1.1", "click Next");
        Assert.True(Open("GuideStep1"));
        Run("wait 1.1", "click Next", "wait 1.1", "click Next");
        Assert.False(Open("GuideCanvas"));
        // Three Next clicks store 3 under the Guide key, and on relaunch that keeps the guide
        // closed.
        Assert.Equal(3, PlayerPrefs.GetInt("Guide"));
        Relaunch();
        StartGame();
        Assert.False(Open("GuideCanvas"));
    }

    [Fact]
    public void WeaponFramesLabelTheDaysThatUnlockThem() {
        StartGame();
        // Frame 1 has no unlock day and so an empty label, and no fifth frame exists.
        Assert.Equal("", TextOf("WeaponFrame1Text"));
        Assert.Equal("Unlocks on day 2", TextOf("WeaponFrame2Text"));
        Assert.Equal("Unlocks on day 4", TextOf("WeaponFrame4Text"));
        Assert.False(Open("WeaponFrame5"));
    }

    // Rule: with no save file the template's values stand, and Continue starts at the first map.
    [Fact]
    public void MissingSaveGivesTheTemplate() {
        // These run before any game starts, so they read the template's values.
        Assert.Equal(0, DataStore.Instance.chapterNum);
        Assert.Equal(1f, DataStore.Instance.finishRoundRatio);
        Assert.Equal(0, DataStore.Instance.level);
        Run("wait 4", "click Continue", "wait 5");
        Assert.Equal("Map 1-1(Clone)", GameManager.Instance.mapDispatch.current.name);
        Assert.Equal(0, Player.cfgCtrl.playerLevel.Value);
        // The template's default weapon fires.
        Assert.Contains("weapons: Pistol Lv 1 | current Pistol", Run("show"));
        Run("goto KnifeEnemy(Clone)", "aim 1 0", "fire on", "wait 0.5");
        // The text "hp 20 " must be gone from show, so the template weapon has hit the enemy at
        // least once.
        Assert.DoesNotContain("KnifeEnemy(Clone) hp 20 ", Run("show"));
    }

    // Rule: a key the table lacks comes back as itself; a present one is formatted with its args.
    [Fact]
    public void MissingKeyReturnsTheKey() {
        Assert.Equal("No such key", I18n.__("No such key"));
        Assert.Equal("No such key", "No such key".__(3));
        // The Gold_desc entry takes 3 as its argument, while an absent key ignores its args.
        Assert.Equal("Coins to open boxes, x3", "Gold_desc".__(3));
    }

    // Rule: each finished game raises finishRoundRatio by 0.25, saved for the next run, where it
    // scales enemy hp.
    [Fact]
    public void FinishingRaisesTheRoundRatio() {
        StartGame();
        World.main.SwitchScene("End", null);
        Run("wait 1");
        Relaunch();
        // One finished game from ratio 1 gives 1.25 after relaunch. HP() then rounds hp × 1.25, so
        // a base of 20 would give 25.
        Assert.Equal(1.25f, DataStore.Instance.finishRoundRatio);
        var enemy = World.enemyCfgs[0];
        Assert.Equal(Mathf.RoundToInt(enemy.hp * 1.25f), enemy.HP());
    }
}
