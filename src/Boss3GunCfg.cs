/*
 * Configures a boss weapon asset that picks one of two attacks by weight on each Fire call. Attack
 * 1 triggers an animation, waits attack1delay, then rents attack1bulletNum bombs 0.3 s apart. It
 * places them near the positions in playerGrp and hands each a scaled damage and radius. Attack 2
 * triggers another animation, and 0.3 s later it shakes the camera, hits a player within
 * landAttackRadius of the boss, and launches a ring of attack2bulletNum pooled bullets. Init
 * builds the bullet and bomb pools independently, each only once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

[CreateAssetMenu(fileName = "Boss3GunCfg", menuName = "Enemy/Boss3GunCfg", order = 0)]
public class Boss3GunCfg : EnemyWeaponCfg
{
    public float attack1delay = 0.6f;
    public int attack1bulletNum = 5; //攻击 1方式一次发射的子弹数

    public int attack2bulletNum = 10; //攻击方式2一次发射的子弹数
    
    //boss attack2
    public float landAttackRadius = 2f;
    public float landDamage = 100f;
    public AudioClip attack2Sound;
    public CameraShakeValue bossAttack2Shake;
    public ContactFilter2D filter2D;

    public ObjectPooler<EnemyBullet> bulletPooler;
    public EnemyBullet bulletPrefab;
    //boss的攻击权重
    public int attack1weight = 1;
    public int attack2weight = 1;

    public float bombDamage=80f;
    public float bombRadius=3.6f;
    public ObjectPooler<Boss3Attack1bullet> bombEffectPool;
    public Boss3Attack1bullet bombPrefab;
    public PositionGroupValue playerGrp;
    private int attack1Id;
    private int attack2Id;

    public override void Init(EnemyWeapon weapon)
    {
        if (bulletPooler == null && bulletPrefab != null)
        {
            bulletPooler = new ObjectPooler<EnemyBullet>(bulletPrefab, null);
            bulletPooler.PreloadAsync(10, 1).Subscribe();
            bulletPrefab.cfg.Init();
            // The trigger hashes are only set in this branch, together with the bullet pool.
            attack1Id = Animator.StringToHash("attack1");
            attack2Id = Animator.StringToHash("attack2");
        }

        // The bomb pool is checked on its own, so it is built even when the bullet pool already
        // exists.
        if (bombEffectPool == null && bombPrefab != null)
        {
            bombEffectPool = new ObjectPooler<Boss3Attack1bullet>(bombPrefab, null);
            bombEffectPool.PreloadAsync(5,1).Subscribe();
        }
    }
    public override void Fire(EnemyWeapon gun)
    {
        // Range excludes its upper bound, so weights 1 and 1 give rand 0 (attack1) or 1 (attack2).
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

    #region  Boss attack1: 产生attack1bulletNum个boss3Attack1Bullet, 落在玩家周围的随机位置，进行延迟爆炸
    private void attack1(EnemyWeapon gun)
    {
        gun.anim.SetTrigger(attack1Id);
        Observable.Timer(TimeSpan.FromSeconds(attack1delay)).TakeUntilDisable(gun).Subscribe(_ =>
        {
            Attack1fire( gun);
        });
    }

    private void Attack1fire( EnemyWeapon gun)
    {
        gun.weapon = gun.transform.Find("BossBody/attack1firept");
        // Interval first fires after 0.3 s, so 5 bombs drop at 0.3, 0.6, ..., 1.5 s after the
        // delay. n is the bomb index.
        Observable.Interval(TimeSpan.FromSeconds(0.3f))
            .Take(attack1bulletNum).TakeUntilDisable(gun).Subscribe(n =>
        {
            Attack1FireOne(gun, (int)n);
        });
    }

    private void Attack1FireOne(EnemyWeapon gun, int i)
    {
        if (gun.aSource != null && gun.gameObject.activeSelf && attackSound != null)
        {
            gun.aSource.PlayOneShot(attackSound);
        }

        // This is the fallback when playerGrp is empty: 2 × bombRadius ahead of the fire point,
        // 7.2 units with the default 3.6.
        Vector3 pos = gun.weapon.position + gun.weapon.right * bombRadius * 2;
        if (playerGrp.props.Count > 0)
        {
            // Bomb i targets entry i, and any extra bombs go to the last entry. With 2 players and
            // 5 bombs, i=0 targets player 0 and i=1..4 target player 1.
            int index = Mathf.Min(i, playerGrp.props.Count - 1); //防止越界，有可能有的玩家已经死了
            // The offset reaches up to 1.5 × bombRadius, 5.4 units by default, in the xy plane; z
            // stays 0.
            Vector3 random = UnityEngine.Random.insideUnitCircle * bombRadius * 1.5f;
            pos = playerGrp.props[index].Value + random;
        }
        Attack1Bomb(pos);
    }

    public void Attack1Bomb(Vector3 pos)
    {
        Boss3Attack1bullet bomb = bombEffectPool.Rent();
        // Damage is scaled when the bomb is rented: 80 with a ratio of 1.5 gives 120.
        float damage = bombDamage * DataStore.Instance.finishRoundRatio;
        bomb.Init(bombEffectPool, pos, damage, bombRadius);
    }


    //类似时钟指针,按指针指的方向放置子弹
    private void PutOneItemAttack1(GameObject obj, float radius, Transform center, int count, int i)
    {
        float angleBetweenBullet = 360 / count;
        float angle = GetAngle(i, angleBetweenBullet, attack1bulletNum);
        obj.transform.rotation = Quaternion.Euler(0, 0, center.eulerAngles.z + angle);
        obj.transform.position = center.position + obj.transform.right * radius;
    }

    //10个子弹从left到lightright,角度从-1到+1
    private float GetAngle(int i, float angleBetweenBullet, int numPerFire)
    {
        return angleBetweenBullet * i - angleBetweenBullet * (numPerFire - 1) / 2;
    }

    #endregion

    #region attack2,, boss诞地拍核,  让核炸弹飞，从地面弹出，然后围绕boss一圈，炸出子弹，子弹发射到全屏
    private void attack2(EnemyWeapon gun)
    {
        gun.weapon = gun.transform.Find("BossBody/attack2firept");
        //这个就是诞地拍
        gun.anim.SetTrigger(attack2Id);
        // The strike is dropped if the boss is disabled within the 0.3 s.
        Observable.Timer(TimeSpan.FromSeconds(0.3f)).TakeUntilDisable(gun).Subscribe(_=> Attack2Fire(gun));
    }

    private void Attack2Fire(EnemyWeapon gun)
    {
        //0.3s后放打击地面的音效
        bossAttack2Shake.Shake(Vector3.one);
        if (gun.aSource != null && attack2Sound != null)
        {
            gun.aSource.PlayOneShot(attack2Sound);
        }
        LandAttack(gun); //核弹对玩家造成直接的伤害，范围不大
        List<EnemyBullet> bullets = new List<EnemyBullet>();
        for (int i = 0; i < attack2bulletNum; i++)
        {
            EnemyBullet bullet = bulletPooler.Rent();
            bullets.Add(bullet);
        }
        //让bullet围绕杆，画一个圈旋转
        MakeItemsOnCircle(bullets, 1f, gun.weapon.transform, attack2bulletNum);
        // All bullets are rented and placed on the radius-1 ring before any is launched, so each
        // starts from its own slot.
        foreach (var bullet in bullets)
        {
            FlyOneBullet(bullet);
        }
    }

   

    #region 对Boss地面攻击造成伤害, 使用Physics2D的射线检测，做了性能优化

    /// <summary>
    /// One-slot buffer reused across casts, so only the first hit is looked at.
    /// </summary>
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[1];
    private void LandAttack(EnemyWeapon gun)
    {
        //设置了一个过滤器，过滤器只允许玩家通过
        int rayColNum = Physics2D.CircleCast(gun.transform.position, landAttackRadius, Vector2.zero, filter2D,
            hit2Ds, 0);
        // The zero-length cast tests overlap with a landAttackRadius circle around the boss
        // itself, not around the fire point.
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
            // A collision or the 5 s timer, whichever comes first, returns the bullet to the pool.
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
        // i=0 sits directly above center and the ring runs clockwise; with count 10, i=1 lies 36
        // degrees clockwise from the top.
        obj.transform.position =  center.position+new Vector3(Mathf.Sin(angle), Mathf.Cos(angle))*radius;
        // When center has no rotation, the heading faces outward: at i=0, z is 90, so the right
        // axis points up.
        obj.transform.rotation = Quaternion.Euler(0, 0, center.eulerAngles.z + 90 - angle*180/Mathf.PI);
    }

    #endregion
   
    public override float Damage()
    {
        // Scaled by finishRoundRatio, like the bomb and land damage.
        return damage*DataStore.Instance.finishRoundRatio;
    }
}
