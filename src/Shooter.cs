using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Fires the current weapon while the fire button is held in a level: every fireInterval,
/// numPerFire pooled bullets fanned around the aim. The aim is the fire stick; with auto focus
/// (handFocusValue false) it turns to the nearest living enemy within focusRadius instead.
/// </summary>
public class Shooter : MonoBehaviour
{
    /// <summary>
    /// Bullets leave from here; it is turned to the aim every frame, so it is a child of the player
    /// (a gun pivot), not the player itself.
    /// </summary>
    public Transform firePoint;
    public GameStatus gameStatus;
    public BoolValue handFocusValue;
    public float focusRadius = 8;
    /// <summary>
    /// Degrees between neighbouring bullets of one shot.
    /// </summary>
    public float fanAngle = 10;

    private PlayerControl player;
    private Vector2 aim = Vector2.right;
    private float nextFireTime;
    private Dictionary<PlayerBulletBase, ActorPooler<PlayerBulletBase>> pools = new Dictionary<PlayerBulletBase, ActorPooler<PlayerBulletBase>>();
    private CompositeDisposable disposables = new CompositeDisposable();

    public void Init(PlayerControl aplayer)
    {
        player = aplayer;
        disposables.Clear();
        nextFireTime = 0;
        Observable.EveryUpdate()
            .Subscribe(_ => OnFrame())
            .AddTo(disposables).AddTo(this);
    }

    void OnFrame()
    {
        var manager = player.weaponManager;
        UpdateAim(manager._FireAxis.Value);
        var w = manager.weapon.Value;
        if (w == null || !manager._FirePress.Value || gameStatus.gameState.Value != GameState.InLevel)
        {
            return;
        }
        if (Time.time >= nextFireTime)
        {
            nextFireTime = Time.time + w.cfg.fireInterval;
            Fire(w);
        }
    }

    void UpdateAim(Vector2 stick)
    {
        Vector2 dir = stick;
        if (handFocusValue != null && !handFocusValue.prop.Value)
        {
            var enemy = player.playerItem.NearestEnemy(firePoint.position, focusRadius);
            if (enemy != null)
            {
                dir = enemy.transform.position - firePoint.position;
            }
        }
        if (dir != Vector2.zero)
        {
            aim = dir;
        }
        firePoint.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg);
    }


    /// <summary>
    /// numPerFire bullets, centred on the aim: 3 bullets with fanAngle 10 fly at -10, 0 and 10
    /// degrees. Each goes back to its pool after vanishTime or its first collision.
    /// </summary>
    void Fire(Weapon w)
    {
        var prefab = w.cfg.bulletPrefab;
        ActorPooler<PlayerBulletBase> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new ActorPooler<PlayerBulletBase>(prefab);
            pools.Add(prefab, pool);
        }
        float ratio = w.cfg.EffectRatio(w.num.Value);
        int num = w.cfg.numPerFire;
        for (int i = 0; i < num; i++)
        {
            var bullet = pool.Rent();
            bullet.cfg = w.cfg.bulletCfg;
            bullet.Init(player.playerItem).Take(1).Subscribe(_ => pool.Return(bullet));
            bullet.Fly(firePoint, (i - (num - 1) / 2f) * fanAngle, player.playerItem, ratio);
        }
    }
}
