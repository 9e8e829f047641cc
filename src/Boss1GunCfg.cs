/*
 * Configures a boss weapon asset that picks one of two attacks by weight on each Fire call. Attack
 * 1 triggers an animation, waits attack1delay, then fires attack1bulletNum pooled bullets 0.1 s
 * apart, each at the next slot of a ring around the attack1firept child. Attack 2 plays the
 * PlayableDirector, then chains a timer and two coroutines: first a clamped move with a camera
 * shake, then a ground hit on a nearby player and a full ring of attack2bulletNum bullets. All
 * bullets come from one pool that Init builds once, and a bullet goes back after a collision or
 * after 5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using UniRx;
using UniRx.Triggers;

[CreateAssetMenu(fileName = "Boss1GunCfg", menuName = "Enemy/Boss1GunCfg", order = 0)]
public class Boss1GunCfg : EnemyWeaponCfg
{
    /// <summary>
    /// The asset is shared by every weapon that references it, so all of them use this pool. Init
    /// only builds it while it is still null and a prefab is set.
    /// </summary>
    public ObjectPooler<EnemyBullet> bulletPooler;
    public EnemyBullet bulletPrefab;
    public float attack1delay = 0.6f;
    public int attack1bulletNum = 8; //攻击 1方式一次发射的子弹数
    public int attack2bulletNum = 20; //攻击方式2一次发射的子弹数

    public CameraShakeValue bossAttack1Shake;
    
    //boss attack2
    public float landAttackRadius = 1.5f;
    public float landDamage = 50f;
    public AudioClip attack2Sound;
    public CameraShakeValue bossAttack2Shake;
    public PositionValue topLeft;
    public PositionValue bottomRight;
    public ContactFilter2D filter2D;
    
    //boss的攻击权重
    public int attack1weight = 1;
    public int attack2weight = 1;

    private int attack1Id;

    public override void Init(EnemyWeapon weapon)
    {
        if (bulletPooler == null && bulletPrefab != null)
        {
            bulletPooler = new ObjectPooler<EnemyBullet>(bulletPrefab, null);
            bulletPooler.PreloadAsync(10, 1).Subscribe();
            bulletPrefab.cfg.Init();
            attack1Id = Animator.StringToHash("attack");
        }
    }
    
    public override void Fire(EnemyWeapon gun)
    {
        // Random.Range with ints excludes the upper bound. With weights 3 and 1, rand is 0..3:
        // values 0-2 pick attack1 and 3 picks attack2.
        int rand = UnityEngine.Random.Range(0, attack1weight + attack2weight);
        if (rand < attack1weight)
        {
            attack1(gun);
        }
        else
        {
            attack2(gun);
        }
    }

    #region  Boss attack1  无任何限制的打出子弹,本来只有一个杆，现在增加成8个围绕杆一圈

    private void attack1(EnemyWeapon gun)
    {
        gun.anim.SetTrigger(attack1Id);
        // TakeUntilDisable drops the pending volley if the boss is disabled during the delay.
        Observable.Timer(TimeSpan.FromSeconds(attack1delay)).TakeUntilDisable(gun).Subscribe(_ =>
        {
            Attack1fire( gun);
        });
    }

    private void Attack1fire( EnemyWeapon gun)
    {
        // gun.weapon is reassigned on each attack because the two attacks use different fire
        // points and later steps read it.
        gun.weapon = gun.transform.Find("BossBody/attack1firept");
        //使用了async-reactive-extensions匹配的响应式编程技术
        //目标是: 每0.1s发射一个子弹, 共发射attack1bulletNum次
        Observable.Interval(TimeSpan.FromSeconds(0.1f))
            .Take(attack1bulletNum).TakeUntilDisable(gun).Subscribe(n =>
        {
            // Interval emits 0, 1, 2, ..., so n is also the ring slot. With 8 shots, the first
            // leaves 0.1 s after this call and the last at 0.8 s.
            Attack1FireOne(gun, (int)n);
        });
    }

    private void Attack1FireOne(EnemyWeapon gun, int i)
    {
        if (gun.aSource != null && gun.gameObject.activeSelf && attackSound != null)
        {
            gun.aSource.PlayOneShot(attackSound);
        }

        EnemyBullet bullet = bulletPooler.Rent();
        // The angle is spread over attack1bulletNum steps, so its shots make one ring around the rod.
        PutOneItem(bullet.gameObject, 0.1f, gun.weapon, attack1bulletNum, i);
        bossAttack1Shake.Shake(bullet.transform.right);
        FlyOneBullet(bullet);
    }

    #endregion
    
    #region attack2,, boss诞地拍核,  让核炸弹飞，从地面弹出，然后围绕boss一圈，炸出子弹，子弹发射到全屏
    private void attack2(EnemyWeapon gun)
    {
        gun.weapon = gun.transform.Find("BossBody/attack2firept");
        //这个就是诞地拍
        gun.GetComponent<PlayableDirector>().Play();
        // The steps run in order: 0.8 s wait, then the move coroutine shakes after 0.6 s, then
        // Attack2Fire waits another 0.6 s. The ground hit therefore lands about 2.0 s after
        // attack2 starts. The coroutine bodies, including targetPos, only run when their step
        // begins.
        Observable.Timer(TimeSpan.FromSeconds(0.8f))
            .SelectMany(MoveThenShakeCamera(gun))
            .SelectMany(Attack2Fire(gun))
            .TakeUntilDisable(gun)
            .Subscribe();
    }

    private IEnumerator MoveThenShakeCamera(EnemyWeapon gun)
    {
        //boss移位，移到一个随机位置，不能超出原来boss所在的位置范围外
        Vector3 targetPos = gun.transform.position+ gun.weapon.right*UnityEngine.Random.Range(0, 20f);
        // topLeft supplies the minimum x and maximum y, and bottomRight the opposite. With corners
        // (-5,3) and (5,-3), a target of (12,1) becomes (5,1).
        targetPos.x = Mathf.Clamp(targetPos.x, topLeft.prop.Value.x, bottomRight.prop.Value.x);
        targetPos.y = Mathf.Clamp(targetPos.y, bottomRight.prop.Value.y, topLeft.prop.Value.y);
        gun.transform.DOMove(targetPos, 0.8f);
        yield return new WaitForSeconds(0.6f);
        //0.6s后放打击地面的音效
        bossAttack2Shake.Shake(Vector3.one);
        if (gun.aSource != null && attack2Sound != null)
        {
            gun.aSource.PlayOneShot(attack2Sound);
        }
    }

    //0.6s后，诞地拍的核炸弹飞出，boss后放出去炸子弹
    private IEnumerator Attack2Fire(EnemyWeapon gun)
    {
        yield return new WaitForSeconds(0.6f);
        LandAttack(gun); //核弹对玩家造成直接的伤害，范围不大,诞地拍的table显示2s后显示的就是玩家受到的伤害
        List<EnemyBullet> bullets = new List<EnemyBullet>();
        for (int i = 0; i < attack2bulletNum; i++)
        {
            EnemyBullet bullet = bulletPooler.Rent();
            bullets.Add(bullet);
        }
        //让bullet围绕杆，画一个圈旋转
        MakeItemsOnCircle(bullets, 1f, gun.weapon.transform, attack2bulletNum);
        foreach (var bullet in bullets)
        {
            FlyOneBullet(bullet);
        }
    }

    #region 对Boss地面攻击造成伤害, 使用Physics2D的射线检测，做了性能优化

    /// <summary>
    /// One-slot buffer reused by every cast, so no array is allocated per call and only the first
    /// hit is examined.
    /// </summary>
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[1];
    private void LandAttack(EnemyWeapon gun)
    {
        //设置了一个过滤器，过滤器只允许玩家通过
        int rayColNum = Physics2D.CircleCast(gun.transform.position, landAttackRadius, Vector2.zero, filter2D,
            hit2Ds, 0);
        // The cast uses zero direction and distance, so it only tests overlap with the circle
        // around the boss. Damage is then scaled: 50 with a ratio of 1.2 gives 60.
        if (rayColNum > 0)
        {
            RaycastHit2D hit = hit2Ds[0];
            //必须只能碰到玩家的碰撞体积
            PlayerControl player = hit.rigidbody.GetComponent<PlayerControl>();
            if (player != null)
            {
                float damage = landDamage * DataStore.Instance.finishRoundRatio;
                player.OnHit(damage);
            }
        }
    }

    #endregion
    
    //让子弹飞, 设置碰壁后销毁，设置5s后销毁
    private void FlyOneBullet(EnemyBullet bullet)
    {
        if (bullet != null)
        {
            // Whichever comes first, a collision or the 5 s timer, returns the bullet. Both
            // subscriptions end once the bullet is disabled.
            bullet.OnCollisionEnter2DAsObservable().TakeUntilDisable(bullet)
                .Subscribe(_ => { bulletPooler.Return(bullet); });
            Observable.Timer(TimeSpan.FromSeconds(5f)).TakeUntilDisable(bullet).Subscribe(_ =>
            {
                bulletPooler.Return(bullet);
            });
            bullet.Fly(bullet.transform);
        }
    }

    //将一堆对象让它们从center点冒出来，每个各自展开成一个圈
    private void MakeItemsOnCircle(List<EnemyBullet> bullets, float radius, Transform center, int count)
    {
        for (int i = 0; i < bullets.Count; i++)
        {
            PutOneItem(bullets[i].gameObject, radius, center, count, i);
        }
    }

    private static void PutOneItem(GameObject obj, float radius, Transform center, int count, int i)
    {
        //将obj放在center为中心，半径为radius的圆圈上, 本来obj所在的方向是正右的，现在的位置还要加上center的
        //方向，这样才能在聚焦方向炸子弹
        float angle = 2 * i * Mathf.PI / count;
        // Angle 0 puts the item straight above center, and the ring runs clockwise. With count 8,
        // i=2 gives angle π/2 and an offset of (radius, 0).
        obj.transform.position =  center.position+new Vector3(Mathf.Sin(angle), Mathf.Cos(angle))*radius;
        // When center has no rotation, each item's right axis points outward: i=2 gives z = 90 -
        // 90 = 0, facing right. Positions ignore center's rotation, but headings add it.
        obj.transform.rotation = Quaternion.Euler(0, 0, center.eulerAngles.z + 90 - angle*180/Mathf.PI);
    }

    #endregion
    
    public override float Damage()
    {
        // Base damage times DataStore's finishRoundRatio.
        return damage*DataStore.Instance.finishRoundRatio;
    }
}
