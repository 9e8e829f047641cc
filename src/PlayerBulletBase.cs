/*
 * Base class for pooled player bullets. Fly places the bullet at a fire point, turns it by an
 * extra angle about z, and sets its velocity along its local right axis at the config speed. Init
 * returns a signal that fires when the vanish time elapses and on each collision, and both sources
 * stop when the object is disabled.
 */
using Module.Logger;
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class PlayerBulletBase : PoolableBase
{
    public BulletCfg cfg;
    public Rigidbody2D rb;
    [HideInInspector]
    public PlayerItem playerItem;

    protected float weaponRatio = 1;
    public virtual void Fly(Transform firePt, float angle, PlayerItem aplayerItem,float effectRatio)
    {
        playerItem = aplayerItem;
        transform.position = firePt.position;
        // The angle adds only to z; a fire point at 90° with an angle of -15 fires along 75°.
        transform.rotation = Quaternion.Euler(firePt.eulerAngles.x, firePt.eulerAngles.y, firePt.eulerAngles.z + angle);
        // This reads transform.right, so it must come after the rotation is set.
        rb.velocity = gameObject.transform.right * cfg.speed;
        weaponRatio = effectRatio;
    }

    public virtual IObservable<Unit> Init(PlayerItem playerCtrl)
    {
        var timerObv = Observable.Timer(TimeSpan.FromSeconds(cfg.vanishTime))
                                 .TakeUntilDisable(this)
                                 .Select(_ => Unit.Default);
        var hitWallObv = gameObject.OnCollisionEnter2DAsObservable()
            .TakeUntilDisable(this)
            .Select(_ => Unit.Default);
        // The merged stream can emit more than once if several sources fire before the object is
        // disabled.
        return Observable.Merge(timerObv, hitWallObv);
    }


    public override void OnBeforeRent()
    {

    }

    public override void OnBeforeReturn()
    {
    }

}
