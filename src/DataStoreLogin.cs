using System;
using UnityEngine;

/// <summary>
/// Login-reward progress. The asset is the template of a first run; Instance is the runtime copy,
/// with the saved values (Utility.SavedDataPath) read over it.
/// </summary>
[CreateAssetMenu(fileName = "DataStoreLogin", menuName = "Data/DataStoreLogin", order = 0)]
public class DataStoreLogin : ScriptableObject {
    public static DataStoreLogin Instance;

    const string dataName = "LoginData";

    /// <summary>
    /// Weapon frames the player owns.
    /// </summary>
    public int weaponFrameNum;

    [Serializable]
    class LoginData {
        public int weaponFrameNum;
    }

    /// <summary>
    /// A missing file leaves the template's values.
    /// </summary>
    public static void LoadFromJSONorDefault(DataStoreLogin template) {
        var store = CreateInstance<DataStoreLogin>();
        store.weaponFrameNum = template.weaponFrameNum;

        var data = DataStore.ReadJson<LoginData>(Utility.SavedDataPath(dataName));
        if (data != null) {
            store.weaponFrameNum = data.weaponFrameNum;
        }
        Instance = store;
    }
}
