/*
 * Configures a boss weapon asset that picks one of three moves by weight on each Fire call. Attack
 * 1 triggers an animation, waits attack1delay, then fires attack1bulletNum pooled bullets 0.1 s
 * apart in a fan around the attack1firept heading. Attack 2 waits attack2delay and places
 * attack2bulletNum enemies from miniCfg on a ring. Attackgo only sets an animator trigger.
 * RealAttack is a separate melee hit that casts a circle toward a target and damages the first
 * body it finds.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

[CreateAssetMenu(fileName = "Boss2GunCfg", menuName = "Enemy/Boss2GunCfg", order = 0)]
public class Boss2GunCfg : EnemyWeaponCfg
{
    public AudioClip attack2Sound;
    public ObjectPooler<EnemyBullet> bulletPooler;
    public  EnemyBullet bulletPrefab;
    public float attack1delay = 0.6f;
    public int attack1bulletNum = 8; //攻击 1方式一次发射的子弹数
    public EnemyCfg miniCfg;
    public float attack2delay = 0.6f;
    public int attack2bulletNum = 10; 

    public CameraShakeValue bossAttack1Shake;
    public CameraShakeValue bossAttack2Shake;
    
    public ContactFilter2D filter2D;
    
    public float hitRange = 1.0f; //boss近战攻击距离
    public float hitRadius = 0.5f;
    //boss的攻击权重
    public int attack1weight = 1;
    public int attack2weight = 1;
    public int attackgoweight = 1;

    private int attack1Id;
    private int attack2Id;
    private int attackgoId;

    public override void Init(EnemyWeapon weapon)
    {
        if (bulletPooler == null && bulletPrefab != null)
        {
            bulletPooler = new ObjectPooler<EnemyBullet>(bulletPrefab, null);
            bulletPooler.PreloadAsync(10, 1).Subscribe();
            bulletPrefab.cfg.Init();
            attack1Id = Animator.StringToHash("attack1");
            attack2Id = Animator.StringToHash("attack2");
            attackgoId = Animator.StringToHash("attackgo");
        }
    }

    public override void Fire(EnemyWeapon gun)
    {
        // Each weight is the width of its slice. With weights 1, 1, 1, rand is 0, 1 or 2, picking
        // attack1, attack2 and attackgo in that order.
        int rand = UnityEngine.Random.Range(0, attack1weight + attack2weight+attackgoweight);
        if (rand < attack1weight)
        {
            attack1(gun);
        }
        else if (rand >= attack1weight && rand < attack1weight + attack2weight)
        {
            attack2(gun);
        }
        else
        {
            attackgo(gun);
        }
    }

   
    #region  Boss attack1  无任何限制的打出子弹,本来只有一个杆，现在增加成8个围绕杆一圈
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
        //使用了async-reactive-extensions匹配的响应式编程技术
        //目标是: 每0.1s发射一个子弹, 共发射attack1bulletNum次
        Observable.Interval(TimeSpan.FromSeconds(0.1f))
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

        EnemyBullet bullet = bulletPooler.Rent();
        // The angle step comes from the count passed here, attack2bulletNum, while GetAngle
        // centers on attack1bulletNum. With 10 and 8, the step is 36 degrees and the shots run
        // from -126 to +126 degrees.
        PutOneItemAttack1(bullet.gameObject, 0.1f, gun.weapon, attack2bulletNum, i);
        bossAttack1Shake.Shake(bullet.transform.right);
        FlyOneBullet(bullet);
    }
    //类似时钟指针,按指针指的方向放置子弹
    private void PutOneItemAttack1(GameObject obj, float radius, Transform center,  int count, int i)
    {
        // With count 10 this gives 36 degrees, and with count 7 it gives 51.43.
        float angleBetweenBullet = 360f / count;
        float angle = GetAngle(i, angleBetweenBullet, attack1bulletNum);
        obj.transform.rotation = Quaternion.Euler(0, 0, center.eulerAngles.z + angle);
        // Position is set after rotation, so right already points along the shot and the bullet
        // starts radius units ahead of center.
        obj.transform.position = center.position+obj.transform.right*radius;
    }
    
    //10个子弹从left到lightright,角度从-1到+1
    private float GetAngle(int i, float angleBetweenBullet, int numPerFire)
    {
        // Subtracting half the span centers the fan on 0. A step of 20 with 5 shots gives -40,
        // -20, 0, 20, 40.
        return angleBetweenBullet* i - angleBetweenBullet * (numPerFire - 1) / 2;
    }
    #endregion
    
    #region attack2，boss后面发射小怪物

    private void attack2(EnemyWeapon gun)
    {
        gun.weapon = gun.transform.Find("BossBody/attack2firept");
        // The map is looked up when the attack starts and captured for the delayed spawn.
        MapManager map = gun.GetComponentInParent<MapManager>();
        gun.anim.SetTrigger(attack2Id);
        Observable.Timer(TimeSpan.FromSeconds(attack2delay)).TakeUntilDisable(gun).Subscribe(_ =>
        {
            Attack2Fire(gun, map);
        });
    }

    private void Attack2Fire(EnemyWeapon gun, MapManager map)
    {
        for (int i = 0; i < attack2bulletNum; i++)
        {
            //将小怪物放在虎口前方,距离为2，position根据i增加角度
            Vector3 pos =GetOneMiniPos(2,gun.weapon.transform, attack2bulletNum, i);
            miniCfg.PutEnemy(pos, map);
        }
    }
    private Vector3 GetOneMiniPos(float radius, Transform center,  int count, int i)
    {
        //将obj放在center为中心，半径为radius的圆圈上, 设置obj所在的角度为r,画出圆心角的值
        float angle = 2 * i * Mathf.PI / count;
        // The layout matches a clock face: i=0 lands radius above center. With count 10 and radius
        // 2, i=5 gives an offset of (0, -2).
        return center.position+new Vector3(Mathf.Sin(angle), Mathf.Cos(angle))*radius;
    }
    #endregion

    #region 让子弹飞, 设置碰壁后销毁，设置5s后销毁
    
    private void FlyOneBullet(EnemyBullet bullet)
    {
        if (bullet != null)
        {
            // A collision or the 5 s timer, whichever fires first, sends the bullet back to the
            // pool.
            bullet.OnCollisionEnter2DAsObservable().TakeUntilDisable(bullet)
                .Subscribe(_ => { bulletPooler.Return(bullet); });
            Observable.Timer(TimeSpan.FromSeconds(5f)).TakeUntilDisable(bullet).Subscribe(_ =>
            {
                bulletPooler.Return(bullet);
            });
            bullet.Fly(bullet.transform);
        }
    }

    #endregion

    #region attackgo: 让boss跑到对面去



    private void attackgo(EnemyWeapon gun)
    {
        // Only the animator trigger is set; no code in this class moves the boss for this move.
        gun.anim.SetTrigger(attackgoId);
    }

    #endregion

    #region 近战攻击

    /// <summary>
    /// One-slot buffer, so the cast records at most the first hit without allocating.
    /// </summary>
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[1];
    public override void RealAttack(EnemyWeapon weapon, Vector3 targetPos)
    {
        Vector2 dir = Utility.Direction(targetPos, weapon.transform.position);

        //播放近战攻击播放的音效
        if (attackSound != null && weapon.aSource != null)
        {
            weapon.aSource.PlayOneShot(attackSound);
        }
        // The sound plays before the cast, so it is heard whether or not anything is hit. The
        // circle of hitRadius sweeps along dir for at most hitRange.
        int rayColNum = Physics2D.CircleCast(weapon.transform.position, hitRadius, dir, filter2D, hit2Ds, hitRange);
        //只碰到了玩家
        if (rayColNum > 0)
        {
            IHitable player = hit2Ds[0].rigidbody.GetComponent<IHitable>();
            player.OnHit(Damage());
        }
    }
 
    #endregion
    public override float Damage()
    {
        // Base damage times finishRoundRatio; RealAttack uses it for the melee hit.
        return damage*DataStore.Instance.finishRoundRatio;
    }
}
