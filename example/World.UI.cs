// The Game scene's UI: the HUD (GameUI with its canvases and buttons), the
// pause canvas with its settings panel, the books and the ability panel, the lose screen with its
// relive ad button, the guide, the item note, the boss bar, the eaten-item icon, the E-button note
// and the weapon frames. Labels hold i18n keys and translate through SettingUIText(Pro) and
// TranslateUIText.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class World {
    /// <summary>Boss max HP, which the bosses set (World.Enemies.cs builds it) and the boss bar reads.</summary>
    public static FloatValue bossMaxHp;
    /// <summary>
    /// Set by BuildGameUI. ShowUI and ShowSettings return an empty string while it is null.
    /// </summary>
    static GameUI gameUI;

    static TextMeshProUGUI T(string name, Transform parent, string text = "") => Text<TextMeshProUGUI>(name, parent, text);

    /// <summary>A TextMeshPro label whose text is an i18n key (retranslated on language change).</summary>
    static TextMeshProUGUI Label(string name, Transform parent, string key) {
        // Creates the text with the key as its initial content. SettingUITextPro then handles the
        // translation.
        var t = T(name, parent, key);
        t.gameObject.AddComponent<SettingUITextPro>();
        return t;
    }

    /// <summary>
    /// The label is a child named after the button plus "Text". For example, "Back" gets
    /// "BackText".
    /// </summary>
    static Button LBtn(string name, Transform parent, string key, Action onClick = null) {
        var b = Btn(name, parent, onClick);
        Label(name + "Text", b.transform, key);
        return b;
    }

    /// <summary>
    /// A plain GameObject with the given initial active state. No Canvas component is added here.
    /// </summary>
    static GameObject Canvas(string name, Transform parent, bool active) {
        var go = Go(name, parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The toggle's label is a child named after the toggle plus "Text".
    /// </summary>
    static Toggle Toggle(string name, Transform parent, string key) {
        var t = Go(name, parent).AddComponent<Toggle>();
        Label(name + "Text", t.transform, key);
        return t;
    }

    /// <summary>
    /// Builds the whole game HUD. The order matters: Hud creates pauseBtn before the pause toggle
    /// reads it, and the package canvas exists before the ability panel and the drag slots are
    /// placed under it.
    /// </summary>
    static GameUI BuildGameUI(Transform root) {
        var go = Go("GameUI", root);
        var ui = go.AddComponent<GameUI>();
        gameUI = ui;
        ui.gameStatus = gameStatus;
        ui.levelModel = levelModel;
        var toggle = go.AddComponent<PauseToggle>();
        toggle.gameStatus = gameStatus;
        // The pause toggle switches the mixer between its "Normal" and "Pause" snapshots.
        toggle.nomalSnapshot = mixer.FindSnapshot("Normal");
        toggle.pauseSnapshot = mixer.FindSnapshot("Pause");

        Hud(ui, go.transform);
        // Needs ui.pauseBtn, which Hud has just set.
        toggle.playBtn = ui.pauseBtn.gameObject;
        ui.joysticKCanvas = Canvas("JoystickCanvas", go.transform, true);
        // The move stick is the fixed or the floating one, as the Fix joystick setting says.
        var stick = ui.joysticKCanvas.AddComponent<BoolValueSwitch>();
        // fixJoyStick selects the fixed stick when on and the floating stick when off. ShowUI
        // reads onObj to report which one is in use.
        stick.signal = fixJoyStick;
        stick.onObj = Go("FixedMoveStick", ui.joysticKCanvas.transform);
        stick.offObj = Go("FloatingMoveStick", ui.joysticKCanvas.transform);
        WeaponBar(ui, go.transform);
        ui.pauseCanvas = PauseCanvas(ui, go.transform);
        ui.endLose = LoseScreen(go.transform);
        // The package canvas starts hidden. While it is open, ShowUI reports abilities and slots
        // instead of the HUD.
        ui.packageCanvas = Canvas("PackageCanvas", go.transform, false);
        ui.abilityPanel = AbilityPanel(ui.packageCanvas.transform);
        DragSlots(ui.packageCanvas.transform);
        Btn("PackageBack", ui.packageCanvas.transform, ui.OnBack);
        ui.gunBookCanvas = GunBookCanvas(ui, go.transform);
        ui.enemyBookCanvas = EnemyBookCanvas(ui, go.transform);
        ui.abbyBookCanvas = AbbyBookCanvas(ui, go.transform);
        ui.guide = Guide(go.transform);

        // Adding both readouts only when ShowUI is absent stops a rebuilt UI from registering
        // duplicate lines.
        if (!showLines.Contains(ShowUI)) {
            showLines.Add(ShowUI);
            showLines.Add(ShowSettings);
        }
        return ui;
    }

    /// <summary>
    /// Fills the info canvas with the HP, money, level and experience displays and the HUD buttons.
    /// It also adds the item note, the E note, the boss bar and the eaten-item icon.
    /// </summary>
    static void Hud(GameUI ui, Transform root) {
        var info = Canvas("InfoCanvas", root, true);
        ui.infoCanvas = info;
        var t = info.transform;
        // SettingUITextProOnly is placed on the info canvas.
        info.AddComponent<SettingUITextProOnly>();
        ui.hpText = T("HpText", t);
        ui.hpBar = Img("HpBar", t);
        ui.moneyText = T("MoneyText", t);
        ui.LvText = T("LvText", t);
        ui.expBar = Img("ExpBar", t);
        ui.pauseBtn = Btn("pauseBtn", t);
        ui.abiltyBtn = Btn("abilityBtn", t);
        ui.enemyBookBtn = Btn("enemyBookBtn", t);
        ui.gunBookBtn = Btn("gunBookBtn", t);
        ui.abbyBookBtn = Btn("abbyBookBtn", t);

        // The item note (AdsBox, AdDoor).
        var desc = Go("ItemDescUI", t).AddComponent<ItemDescUI>();
        // The item note listens to the same itemDes signal that the ad box and the ad door are
        // given.
        desc.itemDescSignal = itemDes;
        desc.node = Go("ItemNote", desc.transform);
        desc.nameText = T("ItemNoteName", desc.node.transform);
        desc.descText = T("ItemNoteDesc", desc.node.transform);

        // The E-button note shown beside doors.
        var eNote = Go("ENoteSwitch", t).AddComponent<BoolValueSwitch>();
        eNote.signal = eButtonNote;
        // The E note is a literal "E" and is set only as the switch's on object.
        eNote.onObj = T("ENote", eNote.transform, "E").gameObject;

        // The boss bar.
        var boss = Go("BossHpUI", root).AddComponent<BossHpUI>();
        boss.bossHP = bossHp;
        // Takes the reference bossMaxHp holds at build time, so it must be assigned before
        // BuildGameUI runs.
        boss.bossMaxHP = bossMaxHp;
        boss.hpCanvas = Go("BossHpCanvas", boss.transform);
        boss.hpBar = Img("BossHpBar", boss.hpCanvas.transform);
        boss.hpText = T("BossHpText", boss.hpCanvas.transform);

        // The icon of an eaten item flies to the ability button.
        var pool = Go("AbillityImgPool", t).AddComponent<AbillityImgPool>();
        pool.eatItemCfgValue = eatItem;
        // Eaten-item icons fly toward the anchor position (-500, 300).
        pool.targetAnchorPos = new Vector2(-500, 300);
        var fly = Go("EatenItem", pool.transform);
        fly.AddComponent<RectTransform>();
        pool.flyImg = fly.AddComponent<AbillityImg>();
        pool.flyImg.icon = fly.AddComponent<Image>();
        // The flying icon template starts inactive.
        fly.SetActive(false);
    }

    /// <summary>
    /// Builds the weapon canvas: the bullet counter, a scroll of weapon slots made from a slot
    /// prefab, and six weapon frame widgets driven by the login prize config.
    /// </summary>
    static void WeaponBar(GameUI ui, Transform root) {
        var canvas = Canvas("WeaponCanvas", root, true);
        ui.weaponCanvas = canvas;
        var bullets = Go("BulletCountUI", canvas.transform).AddComponent<BulletCountUI>();
        bullets.num = T("BulletNum", bullets.transform);
        bullets.total = T("BulletTotal", bullets.transform);
        bullets.weaponIcon = Img("WeaponIcon", bullets.transform);
        ui.bulletCountUI = bullets;

        // The slot template has no parent. It becomes the scroll's item prefab, and new items go
        // directly under the scroll.
        var slot = Go("WeaponSlot");
        var item = slot.AddComponent<WeaponOnUI>();
        item.selectWeaponId = selectWeaponId;
        item.pic = slot.AddComponent<Image>();
        item.button = slot.AddComponent<Button>();
        item.countTxt = T("Lv", slot.transform);
        item.selectObj = Go("Selected", slot.transform);
        // SlotName renames each spawned slot after its weapon.
        slot.AddComponent<SlotName>();
        var scroll = Go("WeaponScroll", canvas.transform).AddComponent<WeaponScroll>();
        scroll.itemPrefab = Prefab(item);
        scroll.content = scroll.transform;
        ui.weaponScroll = scroll;

        // Weapon frames: 2 owned from the start, days 1 to 3 of the login prizes give one each.
        var loginPrize = Asset<LoginPrizeCfg>("LoginPrizeCfg");
        loginPrize.initWeaponFrame = 2;
        // The prizes add up to 3 (0 + 1 + 1 + 1). With the initial 2 frames, that makes 5 frames,
        // against the six frame widgets built below.
        loginPrize.prizes = new[] { 0, 1, 1, 1 };
        var frames = Go("WeaponFrameScroll", canvas.transform);
        var fs = frames.AddComponent<WeaponFrameScroll>();
        fs.cfg = loginPrize;
        // Builds the frames WeaponFrame0 through WeaponFrame5, each with its own text child.
        fs.itemArray = Enumerable.Range(0, 6).Select(i => {
            var f = Go("WeaponFrame" + i, frames.transform).AddComponent<WeaponFrameOnUI>();
            f.txt = T("WeaponFrame" + i + "Text", f.transform);
            return f;
        }).ToArray();
    }

    /// <summary>Names a weapon bar slot after its weapon ("Slot Pistol"), so `click` can pick it.</summary>
    public class SlotName : MonoBehaviour {
        /// <summary>
        /// Runs every frame, so the name follows the config as soon as one is set. For example, a
        /// config named "Pistol" turns the slot into "Slot Pistol".
        /// </summary>
        void Update() {
            var cfg = GetComponent<WeaponOnUI>().cfg;
            if (cfg != null) name = "Slot " + cfg.name;
        }
    }

    /// <summary>
    /// Builds the hidden pause canvas with the pause panel, its buttons and the back-to-menu query,
    /// plus the settings panel that PauseUI switches to.
    /// </summary>
    static GameObject PauseCanvas(GameUI ui, Transform root) {
        var canvas = Canvas("PauseCanvas", root, false);
        var t = canvas.transform;
        var pause = canvas.AddComponent<PauseUI>();
        pause.gameUI = ui;
        pause.pauseUI = Go("PausePanel", t);
        Label("PauseTitle", pause.pauseUI.transform, "Pause");
        pause.btnObj = Go("PauseButtons", pause.pauseUI.transform);
        var b = pause.btnObj.transform;
        // Back and Save call GameUI directly. Setting, Home, Yes and No get no listener here and
        // are handed to PauseUI.
        LBtn("Back", b, "Back", ui.OnBack);
        pause.settingBtn = LBtn("Setting", b, "Setting");
        pause.homeBtn = LBtn("Home", b, "Home");
        LBtn("Save", b, "Save", ui.OnSave);
        pause.backQueryObj = Go("BackQuery", pause.pauseUI.transform);
        Label("BackQueryText", pause.backQueryObj.transform, "Back to menu?");
        pause.yesBackBtn = LBtn("Yes", pause.backQueryObj.transform, "Yes");
        pause.noBackBtn = LBtn("No", pause.backQueryObj.transform, "No");
        // The back-to-menu query starts hidden.
        pause.backQueryObj.SetActive(false);

        var panel = Go("SettingPanel", t);
        pause.settingUI = panel;
        var s = panel.AddComponent<SettingUIMobile>();
        s.mixer = mixer;
        s.fixJoyStickValue = fixJoyStick;
        s.handFocusValue = handFocus;
        s.enable8dirValue = enable8dir;
        // The sliders call SettingUIMobile's volume setters. ShowSettings reads "musicVol" and
        // "sfxVol" back from the mixer.
        s.musicSlider = Volume("MusicSlider", panel.transform, "Music", s.SetMusicVol);
        s.sfxSlider = Volume("SfxSlider", panel.transform, "Sound", s.SetSfxVol);
        s.fixJoyStickToggle = Toggle("FixJoystick", panel.transform, "Fix Joystick");
        s.fixJoyStickToggle.onValueChanged.AddListener(s.OnFixJoyStickToggle);
        s.autoFocusTogge = Toggle("AutoFocus", panel.transform, "Auto Focus");
        s.autoFocusTogge.onValueChanged.AddListener(s.OnAutoFocusToggle);
        s.dir8Toggle = Toggle("Dir8", panel.transform, "8 Directions");
        s.dir8Toggle.onValueChanged.AddListener(s.OnDir8Toggle);
        // Leaving the settings panel hides it and shows the pause panel again.
        LBtn("SettingBack", panel.transform, "Back", () => { panel.SetActive(false); pause.pauseUI.SetActive(true); });
        panel.SetActive(false);
        return canvas;
    }

    /// <summary>A volume slider in mixer decibels (-80 silent .. 0 full).</summary>
    static Slider Volume(string name, Transform parent, string key, UnityEngine.Events.UnityAction<float> set) {
        // The range runs from -80 to 0. For example, a slider at its midpoint gives -40 dB.
        var s = Go(name, parent).AddComponent<Slider>();
        s.minValue = -80;
        s.maxValue = 0;
        s.onValueChanged.AddListener(set);
        Label(name + "Text", s.transform, key);
        return s;
    }

    /// <summary>
    /// Builds the hidden lose screen. The title is a legacy Text translated through
    /// TranslateUIText, while the two buttons use translated labels.
    /// </summary>
    static EndNote LoseScreen(Transform root) {
        var canvas = Canvas("EndLoseCanvas", root, false);
        var note = canvas.AddComponent<EndNote>();
        var title = Go("GameOver", canvas.transform).AddComponent<Text>();
        title.text = "Game Over";
        canvas.AddComponent<TranslateUIText>().textParts = new[] { title };
        note.Restart = LBtn("Restart", canvas.transform, "Restart");
        var relive = LBtn("Relive", canvas.transform, "Relive");
        // The Relive button triggers the relive ad type through an AdsButtonObservable.
        note.ReliveBtn = relive.gameObject.AddComponent<AdsButtonObservable>();
        note.ReliveBtn.adsBtn = relive;
        note.ReliveBtn.adsType = AdsType.relive;
        return note;
    }

    /// <summary>Item slots the player rearranges by drag and drop: two holding a bag item, one empty.</summary>
    static void DragSlots(Transform parent) {
        // Every slot and every draggable item shares the same pair of assets, which hold the slot
        // a drag started from and the item being dragged.
        var from = Asset<DropSlotValue>("dragFromSlot");
        var item = Asset<ItemOnUIValue>("dragItemOnUI");
        // A local helper that creates slot number i, wired to the shared drag assets.
        DropSlot Slot(int i) {
            var slot = Go("Slot" + i, parent).AddComponent<DropSlot>();
            slot.dragFromSlot = from;
            slot.dragItemOnUI = item;
            return slot;
        }
        // Slots 1 and 2 each receive one bag item through SetItem. The items are created as
        // siblings of the slots under the same parent.
        for (int i = 1; i <= 2; i++) {
            var slot = Slot(i);
            var ui = Go("BagItem" + i, parent).AddComponent<ItemOnUI>();
            ui.pic = ui.gameObject.AddComponent<Image>();
            ui.button = ui.gameObject.AddComponent<Button>();
            var drag = ui.gameObject.AddComponent<ItemDrag>();
            drag.dragFromSlot = from;
            drag.dragItemOnUI = item;
            slot.SetItem(ui);
        }
        // Slot 3 is left without an item.
        Slot(3);
    }

    static AbillityPanel AbilityPanel(Transform parent) {
        var panel = Go("AbilityPanel", parent).AddComponent<AbillityPanel>();
        Label("AbilityTitle", panel.transform, "Ability");
        panel.itemDic = itemDic;
        panel.localPlayer = localPlayer;
        // The item list starts empty, and ShowUI lists whatever the panel adds to it.
        panel.items = new System.Collections.Generic.List<AbillityItem>();
        panel.grid = Go("AbilityGrid", panel.transform).transform;
        var go = Go("AbilityItem");
        var item = go.AddComponent<AbillityItem>();
        item.icon = go.AddComponent<Image>();
        // ShowUI treats an enabled grayscale effect as gray and shows the level text otherwise.
        item.iconGray = go.AddComponent<_2dxFX_GrayScale>();
        item.nameTxt = T("AbilityName", go.transform);
        item.abilityTxt = T("AbilityText", go.transform);
        item.lvDes = T("AbilityLvLabel", go.transform, "Lv").gameObject;
        item.lvTxt = T("AbilityLv", go.transform);
        panel.prefab = Prefab(item);
        return panel;
    }

    /// <summary>A book canvas: its title, the pages that pages adds, the page buttons handed to buttons, and Back.</summary>
    static GameObject BookCanvas<B>(GameUI ui, Transform root, string prefix, string title, Action<B, Transform> pages, Action<B, Button, Button> buttons) where B : Component {
        var canvas = Canvas(prefix + "BookCanvas", root, false);
        var book = canvas.AddComponent<B>();
        Label(prefix + "BookTitle", canvas.transform, title);
        pages(book, canvas.transform);
        buttons(book, Btn(prefix + "BookLeft", canvas.transform), Btn(prefix + "BookRight", canvas.transform));
        Btn(prefix + "BookBack", canvas.transform, ui.OnBack);
        return canvas;
    }

    static GameObject GunBookCanvas(GameUI ui, Transform root) =>
        BookCanvas<GunBook>(ui, root, "Gun", "Gun Book", (book, t) => {
            book.weaponDic = weaponDic;
            // The current page is kept in its own IntValue asset.
            book.currentPage = Asset<IntValue>("gunBookPage");
            book.leftPage = GunPage("GunLeft", t);
            book.rightPage = GunPage("GunRight", t);
        }, (book, left, right) => { book.leftButton = left; book.rightButton = right; });

    /// <summary>
    /// Creates one gun page with its icon and text fields, each named after the page. For example,
    /// "GunLeft" gets "GunLeftAttack".
    /// </summary>
    static GunBookPage GunPage(string name, Transform parent) {
        var p = Go(name, parent).AddComponent<GunBookPage>();
        var t = p.transform;
        p.icon = Img(name + "Icon", t);
        p.nameText = T(name + "Name", t);
        p.descText = T(name + "Desc", t);
        p.attackText = T(name + "Attack", t);
        p.addText = T(name + "Add", t);
        p.cdText = T(name + "Interval", t);
        p.numText = T(name + "Bullets", t);
        return p;
    }

    static GameObject EnemyBookCanvas(GameUI ui, Transform root) =>
        BookCanvas<EnemyBook>(ui, root, "Enemy", "Enemy Book", (book, t) => {
            book.enemyDic = Asset<EnemyDic>("EnemyDic");
            // Copies enemyCfgs into an array at build time, so configs added later do not appear
            // in the book.
            book.enemyDic.cfgs = enemyCfgs.ToArray();
            book.currentPage = Asset<IntValue>("enemyBookPage");
            book.leftPage = EnemyPage("EnemyLeft", t);
            book.rightPage = EnemyPage("EnemyRight", t);
        }, (book, left, right) => { book.leftButton = left; book.rightButton = right; });

    /// <summary>
    /// Creates an enemy page with an icon parent and its text fields, each named after the page.
    /// </summary>
    static EnemyBookPage EnemyPage(string name, Transform parent) {
        var p = Go(name, parent).AddComponent<EnemyBookPage>();
        var t = p.transform;
        p.iconParent = Go(name + "Icons", t).transform;
        p.nameText = T(name + "Name", t);
        p.descText = T(name + "Desc", t);
        p.attackText = T(name + "Attack", t);
        p.hpText = T(name + "HP", t);
        p.speedText = T(name + "Speed", t);
        p.expText = T(name + "Exp", t);
        return p;
    }

    /// <summary>
    /// The Abby book is built directly, without BookCanvas, because it has a single page and no
    /// page buttons.
    /// </summary>
    static GameObject AbbyBookCanvas(GameUI ui, Transform root) {
        var canvas = Canvas("AbbyBookCanvas", root, false);
        var t = canvas.transform;
        var book = canvas.AddComponent<AbbyBook>();
        Label("AbbyBookTitle", t, "Abby Book");
        book.levelList = playerLevels;
        book.nameText = T("AbbyName", t, "Abby");
        book.descText = T("AbbyDesc", t);
        book.attackText = T("AbbyAttack", t);
        book.bulletDamageText = T("AbbyBulletDamage", t);
        book.weaponRatioText = T("AbbyWeaponRatio", t);
        book.hpText = T("AbbyHP", t);
        book.speedText = T("AbbySpeed", t);
        book.lvText = T("AbbyLv", t);
        book.lvText1 = T("AbbySliderLv", t);
        book.expText = T("AbbyExp", t);
        book.bigAttackRatioText = T("AbbyBigAttack", t);
        book.bigAttackPossibilityText = T("AbbyBigAttackChance", t);
        book.curPerSecondText = T("AbbyCure", t);
        book.jumpCdText = T("AbbyJumpCd", t);
        book.lvSlider = Go("LvSlider", t).AddComponent<Slider>();
        // Whole numbers make the level slider move in steps of one level.
        book.lvSlider.wholeNumbers = true;
        Btn("AbbyBookBack", t, ui.OnBack);
        return canvas;
    }

    /// <summary>
    /// Builds the hidden guide with three steps keyed for translation, a hidden Next button and an
    /// auto-focus toggle tied to handFocus.
    /// </summary>
    static GuideUI Guide(Transform root) {
        var go = Canvas("GuideCanvas", root, false);
        var guide = go.AddComponent<GuideUI>();
        guide.handFocusValue = handFocus;
        guide.steps = new[] { "Guide Move", "Guide Fire", "Guide Door" }.Select((key, i) => {
            var step = Go("GuideStep" + i, go.transform);
            step.AddComponent<Text>().text = key;
            return step;
        }).ToArray();
        guide.nextButton = Btn("Next", go.transform);
        guide.nextButton.gameObject.AddComponent<Text>().text = "Next";
        guide.nextButton.gameObject.SetActive(false);
        guide.autoFocusTogge = Go("GuideAutoFocus", go.transform).AddComponent<Toggle>();
        guide.autoFocusTogge.gameObject.AddComponent<Text>().text = "Auto Focus";
        guide.autoFocusTogge.onValueChanged.AddListener(guide.OnAutoFocusToggle);
        go.AddComponent<SettingUIText>();
        return guide;
    }

    /// <summary>
    /// Prints up to two decimals with invariant culture. For example, 0.456 becomes "0.46" and 1
    /// becomes "1".
    /// </summary>
    static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>What the HUD shows besides its texts: the bars, the weapon icon and the weapon bar.</summary>
    static string ShowUI() {
        // Nothing is reported until BuildGameUI has run.
        if (gameUI == null) return "";
        // While the package canvas is open, abilities and slot contents replace the HUD line. Each
        // slot lists the names of the items under it.
        if (gameUI.packageCanvas.activeInHierarchy)
            return "abilities: " + string.Join(", ", gameUI.abilityPanel.items.Select(i => i.nameTxt.text + (i.iconGray.enabled ? " (gray)" : " Lv " + i.lvTxt.text)))
                + " | slots: " + string.Join(", ", gameUI.packageCanvas.GetComponentsInChildren<DropSlot>().Select(d => d.name + "=" + string.Join("+", d.GetComponentsInChildren<ItemOnUI>().Select(i => i.name))));
        if (!gameUI.infoCanvas.activeInHierarchy) return "";
        // The icon shows "none" only when the bullet counter is inactive. A null sprite
        // concatenates as empty text.
        var icon = gameUI.bulletCountUI.gameObject.activeInHierarchy ? gameUI.bulletCountUI.weaponIcon.sprite?.name : "none";
        // Only slots that hold a weapon config are listed, with their count text and a selected
        // mark.
        var slots = gameUI.weaponScroll.GetComponentsInChildren<WeaponOnUI>().Where(w => w.cfg != null)
            .Select(w => w.cfg.name + " " + w.countTxt.text + (w.selectObj.activeSelf ? " (selected)" : ""));
        return "hud: hp bar " + F(gameUI.hpBar.fillAmount) + ", exp bar " + F(gameUI.expBar.fillAmount)
            + ", weapon icon " + icon + ", weapon bar: " + string.Join(", ", slots)
            + ", move stick " + (gameUI.joysticKCanvas.GetComponent<BoolValueSwitch>().onObj.activeSelf ? "fixed" : "floating");
    }

    /// <summary>
    /// Reads the mixer volumes and the setting values. Auto focus is printed as the negation of
    /// handFocus.
    /// </summary>
    static string ShowSettings() {
        if (gameUI == null) return "";
        mixer.GetFloat("musicVol", out float music);
        mixer.GetFloat("sfxVol", out float sfx);
        return "settings: music " + F(music) + " dB, sfx " + F(sfx) + " dB, fix joystick " + fixJoyStick.prop.Value
            + ", auto focus " + !handFocus.prop.Value + ", 8 directions " + enable8dir.prop.Value;
    }
}
