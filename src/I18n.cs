using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UniRx;
using UnityEngine;

/// <summary>
/// Key tables, one "key=value" text file per language (en.txt, zh.txt) in tableFolder next to the
/// game. Chinese entries are read over the English ones, so a key missing in Chinese shows in
/// English; any other language uses English.
/// </summary>
[CreateAssetMenu(fileName = "I18n", menuName = "Data/I18n", order = 0)]
public class I18n : ScriptableObject {
    public static I18n Instance;
    public static TMP_FontAsset font;

    static Dictionary<string, string> table = new Dictionary<string, string>();

    /// <summary>
    /// Relative paths are taken from the game's folder.
    /// </summary>
    public string tableFolder = "i18n";
    public TMP_FontAsset enFont;
    public TMP_FontAsset zhFont;

    /// <summary>
    /// Loads the table and font of Application.systemLanguage and publishes the language, so the
    /// texts on screen translate again; call it again after the language changes.
    /// </summary>
    public void Init() {
        var language = Application.systemLanguage;
        var isZh = language == SystemLanguage.Chinese ||
            language == SystemLanguage.ChineseSimplified ||
            language == SystemLanguage.ChineseTraditional;

        var newTable = new Dictionary<string, string>();
        ReadTable("en", newTable);
        if (isZh) {
            ReadTable("zh", newTable);
        }
        table = newTable;
        font = isZh ? zhFont : enFont;
        Instance = this;

        MessageBroker.Default.Publish(language);
    }

    /// <summary>
    /// The key's text formatted with args; the key itself when the table lacks it.
    /// </summary>
    public static string __(string key, params object[] args) {
        string text;
        if (key == null || !table.TryGetValue(key, out text)) {
            return key;
        }
        if (args == null || args.Length == 0) {
            return text;
        }
        return string.Format(text, args);
    }

    /// <summary>
    /// Lines are "key=value"; empty lines and lines starting with # are skipped, and \n in a value
    /// is a line break.
    /// </summary>
    void ReadTable(string languageCode, Dictionary<string, string> into) {
        var folder = Path.Combine(AppContext.BaseDirectory, tableFolder);
        var path = Path.Combine(folder, languageCode + ".txt");
        if (!File.Exists(path)) {
            Debug.LogWarning("i18n table missing: " + path);
            return;
        }
        foreach (var line in File.ReadAllLines(path)) {
            var trimmed = line.Trim();
            int split = trimmed.IndexOf('=');
            if (trimmed.Length == 0 || trimmed.StartsWith("#") || split <= 0) {
                continue;
            }
            var key = trimmed.Substring(0, split).Trim();
            var value = trimmed.Substring(split + 1).Trim().Replace("\\n", "\n");
            into[key] = value;
        }
    }
}
