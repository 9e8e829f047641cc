// The host's commands (wait, click, move, aim, fire, jump, e, esc, toggle, slide, goto, show, quit)
// and what `show` prints. Commands set the input the game's scripts read on the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CnControls;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns one typed command into input state and frames. Run splits the line and sets CnInputManager
/// and Input values or calls UI callbacks. It then advances the loop with EngineLoop.Frame or Step,
/// so the game's scripts see the change. Show reports the result as text. Each command returns ""
/// on success or a one-line message that ends in a newline.
/// </summary>
public static class Host {
    /// <summary>
    /// SetStick writes each of these names to both input sources, so a script that reads either
    /// source sees the same value.
    /// </summary>
    public const string MoveX = "Horizontal", MoveY = "Vertical", FireX = "FireHorizontal", FireY = "FireVertical";
    /// <summary>
    /// The jump command writes "Jump" to both CnInputManager and Input; the other buttons go to
    /// CnInputManager only.
    /// </summary>
    public const string FireButton = "Fire", SkillButton = "Jump", EButton = "EButton";

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads as one half whatever the machine's locale.
    /// A malformed number throws out of Run.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Resets the engine and builds the Main scene, as Unity does at launch.</summary>
    public static void Boot() {
        // The language the host set (--lang) outlives the engine's reset.
        var language = Application.systemLanguage;
        EngineLoop.Reset();
        Application.systemLanguage = language;
        // Runs after the reset and before BuildMain, so the world built next finds the pool fields
        // null.
        ClearStaticPools();
        World.BuildMain();
        EngineLoop.Frame();
    }

    /// <summary>
    /// Unity reloads the scripts' domain on each play, which empties static fields; the game keeps
    /// its pools of scene objects in a few, so a fresh world starts them empty here too.
    /// </summary>
    static void ClearStaticPools() {
        // Consts have no storage, and static fields of open generic types cannot be set without
        // type arguments, so both are skipped, as are readonly fields; only fields whose closed
        // type comes from ObjectPooler<> or ActorPooler<> are nulled.
        foreach (var t in typeof(MainManager).Assembly.GetTypes())
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                if (!t.ContainsGenericParameters && !f.IsLiteral && !f.IsInitOnly && f.FieldType.IsGenericType
                    && (f.FieldType.GetGenericTypeDefinition() == typeof(ObjectPooler<>) || f.FieldType.GetGenericTypeDefinition() == typeof(ActorPooler<>)))
                    f.SetValue(null, null);
    }

    /// <summary>
    /// Most commands change input, then run exactly one EngineLoop.Frame; wait instead steps by the
    /// given seconds. For example, "move 1 0" sets Horizontal 1 and Vertical 0 on both sources and
    /// runs one frame, and the stick stays there until the next move.
    /// </summary>
    public static string Run(string line) {
        // Dropping empty entries lets extra spaces through: "move  1   0" becomes move, 1, 0.
        var p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // An empty command returns at once without advancing a frame.
        if (p.Length == 0) return "";
        switch (p[0]) {
            case "wait": EngineLoop.Step(F(p[1])); return "";
            // click and goto join the remaining words, so "click Start Button" looks up the name
            // "Start Button".
            case "click": return Click(string.Join(" ", p.Skip(1)));
            case "move": SetStick(MoveX, MoveY, F(p[1]), F(p[2])); EngineLoop.Frame(); return "";
            case "aim": SetStick(FireX, FireY, F(p[1]), F(p[2])); EngineLoop.Frame(); return "";
            // fire is a held state: "on" holds the button, any other word releases it, and it
            // stays so until the next fire command.
            case "fire": CnInputManager.SetButton(FireButton, p[1] == "on"); EngineLoop.Frame(); return "";
            // A press event, not a held state; it is set before the frame that should read it.
            case "jump": CnInputManager.SetButtonDown(SkillButton); Input.SetButtonDown(SkillButton); EngineLoop.Frame(); return "";
            case "e": CnInputManager.SetButtonDown(EButton); EngineLoop.Frame(); return "";
            case "esc": Input.SetKeyDown(KeyCode.Escape); EngineLoop.Frame(); return "";
            case "toggle": {
                var t = Find<Toggle>(p[1]);
                if (t == null) return "no toggle " + p[1] + "\n";
                // Any word but "on" turns the toggle off.
                t.isOn = p[2] == "on"; EngineLoop.Frame(); return "";
            }
            case "slide": {
                var s = Find<Slider>(p[1]);
                if (s == null) return "no slider " + p[1] + "\n";
                s.value = F(p[2]); EngineLoop.Frame(); return "";
            }
            case "goto": return Goto(string.Join(" ", p.Skip(1)));
            // drag takes exactly two single-word names, first the object dragged and then the one
            // dropped on.
            case "drag": return Drag(p[1], p[2]);
            case "show": return Show();
            default: return "unknown command " + p[0] + "\n";
        }
    }

    /// <summary>The on-screen stick and the keyboard/gamepad axes of the same name move together.</summary>
    static void SetStick(string x, string y, float vx, float vy) {
        CnInputManager.SetAxis(x, vx);
        CnInputManager.SetAxis(y, vy);
        Input.SetAxis(x, vx);
        Input.SetAxis(y, vy);
    }

    /// <summary>The active object with that name (or, failing that, one whose name starts with it).</summary>
    public static GameObject FindObject(string name) {
        // Skips null and inactive objects, then tries three passes in priority order: exact name,
        // the name plus "(Clone)", then an ordinal prefix match. With only "Gold(Clone)" and
        // "GoldPt" active, "Gold" fails the first pass and returns Gold(Clone) in the second.
        var all = EngineLoop.AllObjects.Where(g => g != null && g.activeInHierarchy).ToList();
        return all.FirstOrDefault(g => g.name == name)
            ?? all.FirstOrDefault(g => g.name == name + "(Clone)")
            ?? all.FirstOrDefault(g => g.name.StartsWith(name, StringComparison.Ordinal));
    }

    public static T Find<T>(string name) where T : Component {
        var go = FindObject(name);
        // Returns null when no object matches or the first match lacks the component; other
        // matches are not tried.
        return go == null ? null : go.GetComponent<T>();
    }

    static string Click(string name) {
        var b = Find<Button>(name);
        if (b == null) return "no button " + name + "\n";
        // Invokes every onClick listener at once, wrapped in SafeInvoke, then runs one frame so
        // the effects show.
        EngineLoop.SafeInvoke(b.onClick.Invoke);
        EngineLoop.Frame();
        return "";
    }

    /// <summary>The EventSystem's part of a drag: begin on FROM, drop on TO.</summary>
    static string Drag(string from, string to) {
        var a = FindObject(from);
        var b = FindObject(to);
        if (a == null || b == null) return "no object " + (a == null ? from : to) + "\n";
        // Only pointerDrag is filled in; the pointer's position and other fields keep their
        // defaults.
        var data = new UnityEngine.EventSystems.PointerEventData { pointerDrag = a };
        // Every begin-drag handler on FROM runs, then every drop handler on TO, each in its own
        // SafeInvoke. No OnDrag or OnEndDrag is sent.
        foreach (var h in a.GetComponents<UnityEngine.EventSystems.IBeginDragHandler>()) EngineLoop.SafeInvoke(() => h.OnBeginDrag(data));
        foreach (var h in b.GetComponents<UnityEngine.EventSystems.IDropHandler>()) EngineLoop.SafeInvoke(() => h.OnDrop(data));
        EngineLoop.Frame();
        return "";
    }

    /// <summary>Steers the move stick toward the object until the player stands on it, it goes (hidden or destroyed) or 20 s pass.</summary>
    static string Goto(string name) {
        var target = FindObject(name);
        var player = MainPlayer.Instance;
        // Both lookups happen first; a missing target is reported before a missing player.
        if (target == null) return "no object " + name + "\n";
        if (player == null) return "no player\n";
        // The 20 second limit is measured in unscaled time.
        float start = Time.unscaledTime;
        while (Time.unscaledTime - start < 20f) {
            Vector3 d = target.transform.position - player.transform.position;
            // Depth is ignored, so only the 2D distance counts toward the 0.3 stop radius.
            d.z = 0;
            if (target == null || d.magnitude < 0.3f || !target.activeInHierarchy) break;
            // Farther than 1 unit, the stick is pushed fully; closer, it scales with distance.
            // d=(3,4) gives (0.6,0.8), and d=(0.4,0.3) is used as is.
            var dir = d.magnitude > 1 ? d.normalized : d;
            SetStick(MoveX, MoveY, dir.x, dir.y);
            EngineLoop.Frame();
        }
        // Releases the stick and runs a frame, so the player stops where the loop ended.
        SetStick(MoveX, MoveY, 0, 0);
        EngineLoop.Frame();
        return "";
    }

    /// <summary>What a player would see.</summary>
    public static string Show() {
        // Lines come in a fixed order: scene, state, map, player, weapons, items, enemies,
        // World.ShowExtra, texts, panels, buttons. Any section with nothing to report is left out.
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.ActiveSceneName);
        if (MainManager.Instance != null) sb.AppendLine("state: " + MainManager.Instance.gameStatus.gameState.Value);
        if (GameManager.Instance != null && GameManager.Instance.mapDispatch.current != null)
            sb.AppendLine("map: " + GameManager.Instance.mapDispatch.current.name + World.MapInfo(GameManager.Instance.mapDispatch.current));
        var mp = MainPlayer.Instance;
        if (mp != null && mp.gameObject.activeInHierarchy) {
            var pc = mp.player;
            // Hit points use "0.#", so 12.34 prints as 12.3 and 100 as 100. Level and exp are
            // added only when cfgCtrl and its prop exist.
            sb.AppendLine("player: " + World.Pos(pc.transform.position)
                + string.Format(CultureInfo.InvariantCulture, " hp {0:0.#}/{1:0.#}", pc.playerHP.Value, pc.playerMaxHP.Value)
                + " money " + pc.playerMoney.Value
                + (pc.cfgCtrl != null && pc.cfgCtrl.prop != null ? " level " + pc.cfgCtrl.playerLevel.Value + " exp " + pc.cfgCtrl.playerExp.Value : ""));
            var wm = pc.weaponManager;
            if (wm != null) {
                sb.AppendLine("weapons: " + string.Join(", ", wm.weaponList.Select(w => w.cfg.name + " Lv " + w.num.Value))
                    + (wm.weapon.Value != null ? " | current " + wm.weapon.Value.cfg.name : ""));
            }
            var pi = pc.playerItem;
            if (pi != null && pi.itemCountDic.Count > 0)
                sb.AppendLine("items: " + string.Join(", ", pi.itemCountDic.Values.Select(i => i.cfg.name + " x" + i.num.Value)));
        }
        // Counts as an enemy any active object that carries an EnemyController.
        var enemies = EngineLoop.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<EnemyController>() != null).Select(g => g.GetComponent<EnemyController>()).ToList();
        if (enemies.Count > 0)
            sb.AppendLine("enemies: " + string.Join(", ", enemies.Select(e => e.name + " hp " + World.EnemyHp(e) + " at " + World.Pos(e.transform.position))));
        var extra = World.ShowExtra();
        if (extra.Length > 0) sb.Append(extra);
        // An object with both a Text and a TMP_Text gives two entries; empty strings are skipped.
        var texts = EngineLoop.AllObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => {
                var l = new List<string>();
                var t = g.GetComponent<Text>(); if (t != null && !string.IsNullOrEmpty(t.text)) l.Add(g.name + "=\"" + t.text + "\"");
                var tm = g.GetComponent<TMP_Text>(); if (tm != null && !string.IsNullOrEmpty(tm.text)) l.Add(g.name + "=\"" + tm.text + "\"");
                return l;
            }).ToList();
        if (texts.Count > 0) sb.AppendLine("texts: " + string.Join(" ", texts));
        // A panel is any active object whose name ends in "Canvas".
        var panels = EngineLoop.AllObjects.Where(g => g.activeInHierarchy && g.name.EndsWith("Canvas")).Select(g => g.name).ToList();
        if (panels.Count > 0) sb.AppendLine("panels: " + string.Join(", ", panels));
        // These names are what the click command accepts.
        var buttons = EngineLoop.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<Button>() != null).Select(g => g.name).ToList();
        if (buttons.Count > 0) sb.AppendLine("buttons: " + string.Join(", ", buttons));
        return sb.ToString();
    }
}
