using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Owned item that casts nets: while the player owns it, PlayerItem throws one onto the nearest
/// enemy within range every interval seconds; NetEffect.HitBy hurts every enemy under it by
/// PlayerItem.NetDamage.
/// </summary>
[CreateAssetMenu(fileName = "NetCfg", menuName = "Item/NetCfg")]
public class NetCfg : ItemCfg
{
    public NetEffect netPrefab;
    public float interval = 3;
    public float range = 6;
    /// <summary>
    /// Seconds the net stays in sight before it goes back to its pool.
    /// </summary>
    public float showTime = 0.5f;

    private ObjectPooler<NetEffect> netPool;

    public void Launch(Vector3 position, PlayerItem playerItem)
    {
        if (netPool == null)
        {
            netPool = new ObjectPooler<NetEffect>(netPrefab);
        }
        var pool = netPool;
        var net = pool.Rent();
        net.transform.position = position;
        net.HitBy(playerItem);
        Observable.Timer(TimeSpan.FromSeconds(showTime)).Subscribe(_ => pool.Return(net));
    }
}
