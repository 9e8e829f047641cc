using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Owned item that launches homing rockets: while the player owns it, PlayerItem fires one at the
/// nearest enemy within range every interval seconds. A rocket hit deals PlayerItem.RocketEffect.
/// </summary>
[CreateAssetMenu(fileName = "RocketCfg", menuName = "Item/RocketCfg")]
public class RocketCfg : ItemCfg
{
    public RocketEffect rocketPrefab;
    public AnimEffect bombPrefab;
    public float interval = 2;
    public float range = 6;
    /// <summary>
    /// A rocket that hits nothing goes back to its pool after this many seconds.
    /// </summary>
    public float lifeTime = 3;

    private ObjectPooler<RocketEffect> rocketPool;
    private ObjectPooler<AnimEffect> bombPool;

    public void Launch(Transform firePt, PlayerItem playerItem)
    {
        if (rocketPool == null)
        {
            rocketPool = new ObjectPooler<RocketEffect>(rocketPrefab);
            bombPool = new ObjectPooler<AnimEffect>(bombPrefab);
        }
        var rocket = rocketPool.Rent();
        rocket.Init(rocketPool, bombPool);
        rocket.Fly(firePt, playerItem);
        // Hiding it ends the rocket's streams, and it then returns itself.
        Observable.Timer(TimeSpan.FromSeconds(lifeTime))
            .TakeUntilDisable(rocket)
            .Subscribe(_ => rocket.gameObject.SetActive(false));
    }
}
