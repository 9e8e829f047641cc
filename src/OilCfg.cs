/*
 * Configures oil pickups, which use GoldOnMap instances from their own static pool. That pool is
 * separate from the gold one and shared by all OilCfg assets. InitPool must run before PutItem
 * rents from it. Eating oil plays the pickup sound and adds amount × num experience.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

[CreateAssetMenu(fileName= "OilCfg", menuName = "Item/OilCfg")]
public class OilCfg : ItemCfg
{
    public int amount;
    private static ActorPooler<GoldOnMap> oilPool;

    public override void InitPool()
    {
        var oil = itemOnMapPrefab as GoldOnMap;
        // Created once per run, and only when the prefab is a GoldOnMap; later calls do nothing.
        if (oilPool== null && oil!= null)
        {
            oilPool= new ActorPooler<GoldOnMap>(
                oil);
            oilPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    public override void PutItem(Vector3 position, PlayerControl player, int num=1, MapManager map=null)
    {
        var item =  oilPool.Rent();
        item.Init(this, num, position, player);
    }
    
    public override void ReturnItem(ItemOnMap item)
    {
        var gold = item as GoldOnMap;
        if (gold!=null)
        {
            oilPool.Return(gold);
        }
    }

    public override float EffectRatio(int itemCount = 1)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl player, int num=1)
    {
        player.GetComponent<PlayerItem>().PlaySound(getSound);
        // Oil raises experience, not money, e.g. amount 5 and num 2 add 10.
        player.cfgCtrl.playerExp.Value +=amount* num;
    }
}
