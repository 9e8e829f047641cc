/*
 * Shows one AbillityItem per item config under the grid and instantiates only the rows the list
 * lacks. It then fills those rows in config order with the local player's owned count, or 0 when
 * the player has none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AbillityPanel : MonoBehaviour
{
    public ItemDic itemDic;
    public List<AbillityItem> items;
    public AbillityItem prefab;
    public LocalPlayerValue localPlayer;
    public Transform grid;
    public void Show()
    {
        var itemCountDic = this.localPlayer.prop.Value.playerItem.itemCountDic;
        // Rows are only ever added: 3 existing rows and 5 configs instantiate 2 more.
        if (items.Count < this.itemDic.cfgs.Length)
        {
            int amount = this.itemDic.cfgs.Length - items.Count;
            for (int i = 0; i < amount; i++)
            {
                var item = GameObject.Instantiate(prefab);
                item.transform.SetParent(grid,false);
                items.Add(item);
            }
        }
        int index = 0;
        var cfgs = this.itemDic.cfgs;
        foreach (var cfg in cfgs)
        {
            // When the list starts longer than the config array, the surplus rows keep whatever
            // they showed before.
            if (index < items.Count)
            {
                int num = 0;
                if (itemCountDic.ContainsKey(cfg.id))
                {
                    num = itemCountDic[cfg.id].num.Value;
                }
                items[index].Init(localPlayer.prop.Value.playerConfigValue.Value, cfg, num);
                index++;
            }
        }
    }
}
