using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of item configs with a lookup by id. Init builds the lookup and each config's pickup
/// pool; GetCfg builds the lookup itself if Init never ran.
/// </summary>
[CreateAssetMenu(fileName = "ItemDic", menuName = "Data/ItemDic", order = 0)]
public class ItemDic : ScriptableObject
{
    public ItemCfg[] cfgs;

    private Dictionary<int, ItemCfg> cfgById;

    public void Init()
    {
        cfgById = new Dictionary<int, ItemCfg>();
        foreach (var cfg in cfgs)
        {
            // With two configs of one id, the later one is found.
            cfgById[cfg.id] = cfg;
            cfg.InitPool();
        }
    }

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public ItemCfg GetCfg(int id)
    {
        if (cfgById == null)
        {
            Init();
        }
        ItemCfg cfg;
        cfgById.TryGetValue(id, out cfg);
        return cfg;
    }
}
