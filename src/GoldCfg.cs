/*
 * Configures gold pickups, which come from one static pool shared by every GoldCfg asset. InitPool
 * must run before PutItem, which rents an instance from that pool and initialises it at the
 * position. Eating gold plays the pickup sound and adds amount × num money.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

[CreateAssetMenu(fileName = "GoldCfg", menuName = "Item/GoldCfg")]
public class GoldCfg : ItemCfg
{
    public int amount;
    private static ActorPooler<GoldOnMap> goldPool;

    public override void InitPool()
    {
        var gold = itemOnMapPrefab as GoldOnMap;
        // Builds the pool only once, and only when the prefab is a GoldOnMap; otherwise goldPool
        // stays null and PutItem cannot rent.
        if (goldPool== null && gold!= null)
        {
            Debug.Log("goldPool init");
            goldPool= new ActorPooler<GoldOnMap>(
                gold);
            // Subscribe is needed to start the preload, since PreloadAsync returns an observable.
            goldPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    public override void PutItem(Vector3 position, PlayerControl player, int num=1, MapManager map=null)
    {
        var item =  goldPool.Rent();
        item.Init(this, num, position, player);
    }

    public override void ReturnItem(ItemOnMap item)
    {
        var gold = item as GoldOnMap;
        // Items of another type are not returned to this pool.
        if (gold!=null)
        {
            goldPool.Return(gold);
        }
    }

    public override float EffectRatio(int itemCount = 1)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl other,int num =1 )
    {
        other.GetComponent<PlayerItem>().PlaySound(getSound);
        other.playerMoney.Value += amount* num;
    }
}
