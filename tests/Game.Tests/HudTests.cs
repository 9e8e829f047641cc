/*
 * Checks the in-level HUD and its panels through host commands: texts and bars, the weapon bar,
 * item and boss notes, pause and Esc, the gun, enemy and ability books, the lose screen with
 * restart and relive, drag-and-drop slots and the exp bar's math. Values are set straight on the
 * Player and World models, as a pickup or trigger would set them, and read back from the show text
 * after a short wait. Obj and Open look objects up by name through Host.FindObject, so a panel
 * counts as open whenever an object with that name is found. Several tests end by starting a
 * second game to check that nothing from the first one carries over.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>HUD, pause, books and panels, lose and relive.</summary>
public class HudTests : GameTest {
    static GameObject Obj(string name) => Host.FindObject(name);
    /// <summary>
    /// A null lookup means no object has that name, which counts as closed.
    /// </summary>
    static bool Open(string canvas) => Obj(canvas) != null;

    [Fact]
    public void HudShowsTextsBarsNotesAndTheWeaponBarSwitchesWeapons() {
        StartGame();
        Player.weaponManager.AddWeapon(World.secondWeapon, 1);   // as a pickup would
        Player.playerMoney.Value = 12;
        // The half-second wait lets the HUD texts catch up with the values set above.
        Run("wait 0.5");
        var show = Run("show");
        // HP may already have dropped, so the expected text uses the current value rounded to a
        // whole number.
        Assert.Contains("HpText=\"" + Mathf.RoundToInt(Player.playerHP.Value) + "/100\"", show);
        Assert.Contains("MoneyText=\"12\"", show);
        Assert.Contains("LvText=\"Lv 0\"", show);
        // AddWeapon leaves the pistol selected and adds the shotgun to the bar at Lv 1.
        Assert.Contains("weapon icon Pistol, weapon bar: Pistol Lv 1 (selected), Shotgun Lv 1", show);

        // Clicking the shotgun's slot makes it the current weapon and moves the selection mark.
        Run("click Slot Shotgun", "wait 0.2");
        Assert.Equal(World.secondWeapon, Player.weaponManager.weapon.Value.cfg);
        Assert.Contains("weapon icon Shotgun, weapon bar: Pistol Lv 1, Shotgun Lv 1 (selected)", Run("show"));

        World.itemDes.OnClick(new ItemDes("AdBox", "AdBox_desc"));   // as an AdsBox trigger does
        // The boss bar follows the bossMaxHp and bossHp props with no boss on the map, so 30 of
        // 120 shows as 30/120.
        World.bossMaxHp.prop.Value = 120;
        World.bossHp.prop.Value = 30;
        // Standing on SubDoor brings up the E prompt.
        Run("goto SubDoor");
        show = Run("show");
        Assert.Contains("ItemNoteName=\"Ad box\"", show);
        Assert.Contains("BossHpText=\"30/120\"", show);
        Assert.Contains("ENote=\"E\"", show);
        // After 3.5 s the item note has closed and its object is gone.
        Run("wait 3.5");
        Assert.Null(Obj("ItemNote"));
    }

    [Fact]
    public void PauseButtonFreezesTimeBackResumesAndHomeReturnsToTheMenu() {
        StartGame();
        // Pausing sets InLevelPause and switches the mixer to the Pause snapshot.
        Run("wait 0.5", "click pauseBtn");
        Assert.Equal(GameState.InLevelPause, World.gameStatus.gameState.Value);
        Assert.Equal("Pause", World.mixer.currentSnapshot.name);
        // Time.time does not change across a second of commands, so game time is frozen while
        // paused.
        float t = Time.time;
        Run("move 1 0", "wait 1", "move 0 0");
        Assert.Equal(t, Time.time);
        Assert.True(Open("PauseCanvas"));
        Assert.False(Open("InfoCanvas"));

        Run("click Setting");
        Assert.True(Open("SettingPanel"));
        // SettingBack closes the settings panel and Back leaves pause, which restores timeScale 1
        // and the info canvas.
        Run("click SettingBack", "click Back");
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Open("InfoCanvas"));

        Player.weaponManager.AddWeapon(World.secondWeapon, 1);
        // Home needs Yes to confirm, and going back to the menu empties the weapon list.
        Run("wait 0.2", "click Slot Shotgun", "wait 0.5", "click pauseBtn", "click Home", "wait 0.5", "click Yes", "wait 2");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
        Assert.Empty(Player.weaponManager.weaponList);

        // A second game: the slot selected last in the first one still switches.
        StartGame();
        Player.weaponManager.AddWeapon(World.secondWeapon, 1);
        Run("wait 0.2", "click Slot Shotgun", "wait 0.2");
        Assert.Equal(World.secondWeapon, Player.weaponManager.weapon.Value.cfg);
    }

    [Fact]
    public void BooksAndTheAbilityPanelShowTheirEntries() {
        StartGame();
        // The gun book shows the pistol with its 0.25 s interval on the left and a weapon with 3
        // bullets on the right.
        Run("click gunBookBtn");
        var show = Run("show");
        Assert.Contains("GunLeftName=\"Pistol\"", show);
        Assert.Contains("GunLeftInterval=\"0.25s\"", show);
        Assert.Contains("GunRightBullets=\"3\"", show);
        Run("click GunBookBack", "click enemyBookBtn");
        // Enemy names go through nameKey's __() lookup, so the expected text is built the same way
        // instead of being written out.
        var first = World.enemyCfgs[0];
        Assert.Contains("EnemyLeftName=\"" + first.nameKey.__() + "\"", Run("show"));
        // Each page holds two entries, so one click right puts entry 2 on the left.
        Run("click EnemyBookRight", "wait 0.1");
        Assert.Contains("EnemyLeftName=\"" + World.enemyCfgs[2].nameKey.__() + "\"", Run("show"));
        Run("click EnemyBookBack", "click abbyBookBtn", "slide LvSlider 2");
        show = Run("show");
        Assert.Contains("AbbyLv=\"0\"", show);
        Assert.Contains("AbbyHP=\"150\"", show);
        Run("click AbbyBookBack");
        var owned = World.itemDic.cfgs.First();
        // An owned item is listed with its count as its level, and an item not owned is shown
        // gray.
        Player.playerItem.AddItem(owned, 2);
        Run("click abilityBtn");
        show = Run("show");
        Assert.Contains(owned.nameKey.__() + " Lv 2", show);
        Assert.Contains(World.itemDic.cfgs[1].nameKey.__() + " (gray)", show);
    }

    [Fact]
    public void DyingShowsTheLoseScreenOnceAndRestartReturnsToTheMenu() {
        StartGame();
        Player.weaponManager.AddWeapon(World.secondWeapon, 1);
        Player.playerMoney.Value = 12;
        Player.playerItem.AddItem(World.itemDic.cfgs[0], 1);
        Player.OnHit(1000);   // an enemy's blow
        Run("wait 0.5");
        // Half a second after the lethal hit the state is EndLose and the lose canvas is open.
        Assert.Equal(GameState.EndLose, World.gameStatus.gameState.Value);
        Assert.True(Open("EndLoseCanvas"));
        // Restart goes back to the menu and removes the lose canvas.
        Run("click Restart", "wait 2");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
        Assert.Null(Obj("EndLoseCanvas"));

        // The next game starts clean.
        StartGame();
        var show = Run("show");
        // The shotgun, money and item from before the death are gone: only the pistol, 0 money and
        // no items.
        Assert.Contains("weapon bar: Pistol Lv 1 (selected), move stick", show);
        Assert.Contains("MoneyText=\"0\"", show);
        Assert.Empty(Player.playerItem.itemCountDic);
    }

    [Fact]
    public void ReliveRevivesAtTheSameLevelWithFullHp() {
        StartGame();
        Player.cfgCtrl.playerExp.Value = 25;   // level 1
        Player.OnHit(1000);
        var rewards = new System.Collections.Generic.List<bool>();
        // Subscribing before the click records every reward that the relive button's ad reports.
        GameManager.Instance.gameUI.endLose.ReliveBtn.OnAdsClickRewardObservable().Subscribe(b => rewards.Add(b));
        Run("wait 0.5", "click Relive");
        Assert.Equal(new[] { true }, rewards);   // one reward for one ad
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        // Relive keeps level 1 and its 25 exp and fills HP to that level's maximum of 120.
        Assert.Equal(1, Player.cfgCtrl.playerLevel.Value);
        Assert.Equal(25, Player.cfgCtrl.playerExp.Value);
        Assert.Contains("HpText=\"120/120\"", Run("show"));
        Assert.False(Open("EndLoseCanvas"));

        // The next death opens the lose screen again, and its Restart works.
        Player.OnHit(1000);
        // A second death after relive opens the lose screen again.
        Run("wait 0.5");
        Assert.True(Open("EndLoseCanvas"));
        Run("click Restart", "wait 2");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
    }

    [Fact]
    public void DragAndDropSwapsSlotItems() {
        StartGame();
        Run("click abilityBtn", "drag Slot1 Slot2");   // a drop with no drag begun: the handler's error is logged
        Assert.Contains("NullReferenceException", log.ToString());
        // Dropping an item on a slot that holds another one swaps the two. BagItem1 ends in Slot2,
        // which puts BagItem2 in Slot1, and dropping BagItem2 on Slot2 swaps them back.
        Run("drag BagItem1 Slot1", "drag BagItem1 Slot2");
        Assert.Contains("slots: Slot1=BagItem2, Slot2=BagItem1", Run("show"));
        Run("drag BagItem2 Slot2");
        Assert.Contains("slots: Slot1=BagItem1, Slot2=BagItem2", Run("show"));
        // Into the empty slot, then another item onto the slot it left.
        Run("drag BagItem1 Slot3", "drag BagItem2 Slot1");
        // Slot2 ends up empty: BagItem1 had already left Slot1 for Slot3, so moving BagItem2 onto
        // the now empty Slot1 left Slot2 with nothing to swap in.
        Assert.Contains("slots: Slot1=BagItem2, Slot2=, Slot3=BagItem1", Run("show"));
    }

    // Rule: the exp bar fills from the previous level's threshold to the next.
    [Fact]
    public void ExpBarIsTheFractionFromThePreviousThreshold() {
        StartGame();
        Player.cfgCtrl.playerExp.Value = 35;   // level 1: from 20 to 50
        Run("wait 0.3");
        var ui = GameManager.Instance.gameUI;
        Assert.Equal("Lv 1", ui.LvText.text);
        // (35 - 20) / (50 - 20) = 0.5, compared to three decimal places.
        Assert.Equal(0.5f, ui.expBar.fillAmount, 3);
    }

    // Rule: two entries a page, and the arrows stop at the first and last page.
    [Fact]
    public void BookPagesClampAtBothEnds() {
        // Five gun entries, the weapon list repeated and cut to five, fill three pages: pages 0
        // and 1 are full and page 2 has only a left entry.
        World.weaponDic.cfgs = World.weapons.Concat(World.weapons).Concat(World.weapons).Take(5).ToArray();
        StartGame();
        Run("click gunBookBtn");
        var page = GameManager.Instance.gameUI.gunBookCanvas.GetComponent<GunBook>().currentPage.prop;
        for (int i = 0; i < 4; i++) Run("click GunBookRight", "wait 0.1");
        // Four clicks right stop at page 2, whose empty right side shows a blank name.
        Assert.Equal(2, page.Value);
        Assert.Equal("", Obj("GunRightName").GetComponent<TMPro.TMP_Text>().text);
        for (int i = 0; i < 4; i++) Run("click GunBookLeft", "wait 0.1");
        // Four clicks left stop at page 0.
        Assert.Equal(0, page.Value);
    }

    // Rule: Esc closes an open book first, else opens pause; with pause open it closes the home
    // question before leaving pause.
    [Fact]
    public void EscClosesBooksFirstThenTogglesPause() {
        StartGame();
        // With a book open, Esc only closes the book and leaves pause closed.
        Run("click enemyBookBtn", "esc");
        Assert.False(Open("EnemyBookCanvas"));
        Assert.False(Open("PauseCanvas"));
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
        Run("esc");
        Assert.True(Open("PauseCanvas"));
        // Home opens the BackQuery question over pause. Esc closes the question first and pause
        // stays open.
        Run("wait 0.1", "click Home", "esc");
        Assert.False(Open("BackQuery"));
        Assert.True(Open("PauseCanvas"));
        Run("esc");
        Assert.False(Open("PauseCanvas"));
        Assert.Equal(GameState.InLevel, World.gameStatus.gameState.Value);
    }
}
