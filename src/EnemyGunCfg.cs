/*
 * Ranged enemy weapon that plays its attack sound and fires pooled bullets from the weapon's fire
 * point.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyGunCfg", menuName = "Enemy/EnemyGunCfg", order = 0)]
public class EnemyGunCfg : EnemyWeaponCfg
{
    public ObjectPooler<EnemyBullet> bulletPooler;
    public EnemyBullet bulletPrefab;

    public override void Init(EnemyWeapon weapon)
    {
        // The pool is built once per asset, so enemies sharing this config reuse it, and the
        // bullet config's Init runs only on that first build.
        if (bulletPooler == null && bulletPrefab != null)
        {
            bulletPooler = new ObjectPooler<EnemyBullet>(bulletPrefab);
            bulletPooler.PreloadAsync(10).Subscribe();
            bulletPrefab.cfg.Init();
        }
    }
    public override void Fire(EnemyWeapon gun)
    {
        if (gun.aSource != null && attackSound != null)
        {
            gun.aSource.PlayOneShot(attackSound);
        }
        var bullet = bulletPooler.Rent();
        if (bullet != null)
        {
            // A bullet returns to the pool on its first collision or after six seconds.
            // TakeUntilDisable ends both subscriptions once the bullet is disabled.
            bullet.OnCollisionEnter2DAsObservable().TakeUntilDisable(bullet).Subscribe(_ =>
            {
                bulletPooler.Return(bullet);
            });
            Observable.Timer(TimeSpan.FromSeconds(6)).TakeUntilDisable(bullet).Subscribe(_ =>
            {
                bulletPooler.Return(bullet);
            });
            bullet.Fly(gun.firePoint);
        }
    }
}
