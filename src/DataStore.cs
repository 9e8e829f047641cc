using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Saved progress and settings. The asset is the template of a first run; Instance is the runtime
/// copy, with the saved progress (Utility.SavedDataPath) and settings (Utility.SavedSettingsPath)
/// read over it.
/// </summary>
[CreateAssetMenu(fileName = "DataStore", menuName = "Data/DataStore", order = 0)]
public class DataStore : ScriptableObject {
    public static DataStore Instance;

    const string dataName = "SaveData";
    const string settingsName = "Settings";
    /// <summary>
    /// Each finished game raises finishRoundRatio by this much: 1, 1.25, 1.5 ...
    /// </summary>
    const float finishRoundStep = 0.25f;

    public int chapterNum;
    public int travelTime;
    public int level;
    public int exp;
    public ItemIdAndNum[] itemIdNumArray = new ItemIdAndNum[0];
    /// <summary>
    /// Scales enemy hp and damage and box prices; grows with every finished game.
    /// </summary>
    public float finishRoundRatio = 1;

    public bool fixJoyValue;
    public bool handFocusValue;
    public bool enable8dirValue;

    [Serializable]
    class SaveData {
        public int chapterNum;
        public int travelTime;
        public int level;
        public int exp;
        public ItemIdAndNum[] itemIdNumArray;
        public float finishRoundRatio = 1;
    }

    [Serializable]
    class SettingData {
        public bool fixJoyValue;
        public bool handFocusValue;
        public bool enable8dirValue;
    }

    /// <summary>
    /// A missing file leaves the template's values.
    /// </summary>
    public static void LoadFromJSONorDefault(DataStore template) {
        var store = CreateInstance<DataStore>();
        store.SetData(template.GetData());
        store.SetSetting(template.GetSetting());

        var data = ReadJson<SaveData>(Utility.SavedDataPath(dataName));
        if (data != null) {
            store.SetData(data);
        }
        var setting = ReadJson<SettingData>(Utility.SavedSettingsPath(settingsName));
        if (setting != null) {
            store.SetSetting(setting);
        }
        Instance = store;
    }

    /// <summary>
    /// Saves the chapter and travel count of levelModel and the player's level, exp, weapons and
    /// items; without a player the last saved player values are kept.
    /// </summary>
    public void SaveDatas(LevelModel levelModel, PlayerControl player) {
        chapterNum = levelModel.chapterNum.Value;
        travelTime = levelModel.travelBossCount.Value;
        if (player != null) {
            level = player.cfgCtrl.playerLevel.Value;
            exp = player.cfgCtrl.playerExp.Value;
            var idNums = new List<ItemIdAndNum>();
            foreach (var weapon in player.weaponManager.weaponList) {
                idNums.Add(new ItemIdAndNum(weapon.cfg.id, weapon.num.Value));
            }
            foreach (var item in player.playerItem.itemCountDic.Values) {
                idNums.Add(new ItemIdAndNum(item.cfg.id, item.num.Value));
            }
            itemIdNumArray = idNums.ToArray();
        }
        WriteJson(Utility.SavedDataPath(dataName), GetData());
    }

    /// <summary>
    /// End of the game: the next run is harder.
    /// </summary>
    public void SaveAtFinish(LevelModel levelModel, PlayerControl player) {
        finishRoundRatio += finishRoundStep;
        SaveDatas(levelModel, player);
    }

    public void SaveSetting(bool fixJoy, bool handFocus, bool enable8dir) {
        fixJoyValue = fixJoy;
        handFocusValue = handFocus;
        enable8dirValue = enable8dir;
        WriteJson(Utility.SavedSettingsPath(settingsName), GetSetting());
    }

    public void SaveAutoFocusSetting(bool handFocus) {
        handFocusValue = handFocus;
        WriteJson(Utility.SavedSettingsPath(settingsName), GetSetting());
    }

    SaveData GetData() {
        return new SaveData {
            chapterNum = chapterNum,
            travelTime = travelTime,
            level = level,
            exp = exp,
            itemIdNumArray = itemIdNumArray,
            finishRoundRatio = finishRoundRatio
        };
    }

    void SetData(SaveData data) {
        chapterNum = data.chapterNum;
        travelTime = data.travelTime;
        level = data.level;
        exp = data.exp;
        itemIdNumArray = data.itemIdNumArray ?? new ItemIdAndNum[0];
        finishRoundRatio = data.finishRoundRatio;
    }

    SettingData GetSetting() {
        return new SettingData {
            fixJoyValue = fixJoyValue,
            handFocusValue = handFocusValue,
            enable8dirValue = enable8dirValue
        };
    }

    void SetSetting(SettingData setting) {
        fixJoyValue = setting.fixJoyValue;
        handFocusValue = setting.handFocusValue;
        enable8dirValue = setting.enable8dirValue;
    }

    internal static T ReadJson<T>(string path) where T : class {
        if (!File.Exists(path)) {
            return null;
        }
        return JsonUtility.FromJson<T>(File.ReadAllText(path));
    }

    static void WriteJson(string path, object data) {
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }
}
