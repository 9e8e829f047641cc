/*
 * Defines the pooled enemy and its bullets, and how both deal and take damage. EnemyBase keeps a
 * state: pool rent and return move it between active and InPool, and disabling and enabling move
 * it between active and sleep. Its disposables hold per-spawn subscriptions. EnemyController is
 * rented by EnemyCfg and wires up movement and weapon in Init. It turns player attacks into hp
 * loss and hurt text, and on death drops items and returns itself to the config's pool.
 * EnemyBullet flies along its fire point and damages only objects on the Player layer.
 */
using System;
using UniRx;
using UnityEngine;

public class EnemyBase : PoolableBase
{
    public FloatReactiveProperty hp = new FloatReactiveProperty(10);
    public ReactiveProperty<EnemyState> state = new ReactiveProperty<EnemyState>(EnemyState.InPool);
    public CompositeDisposable disposables = new CompositeDisposable();

    public override void OnBeforeRent()
    {
        state.Value = EnemyState.active;
    }

    public override void OnBeforeReturn()
    {
        state.Value = EnemyState.InPool;
        // Clearing here ends every subscription that Init and EnemyMove added.
        // EnemyController.Init checks this count on the next spawn.
        disposables.Clear();
    }

    void OnDisable()
    {
        // Only an active enemy goes to sleep, so a pooled or dead enemy keeps its state when
        // disabled.
        if (state.Value == EnemyState.active)
        {
            state.Value = EnemyState.sleep;
        }
    }

    void OnEnable()
    {
        if (state.Value == EnemyState.sleep)
        {
            state.Value = EnemyState.active;
        }
    }

    void OnDestroy()
    {
        disposables.Clear();
    }

}
public class EnemyBullet : MonoBehaviour
{
    public EnemyBulletCfg cfg;
    public Rigidbody2D rb;
    /// <summary>
    /// Reused between collisions. Only x and y are written, so z stays zero.
    /// </summary>
    Vector3 hitPt = Vector3.zero;

    public void Fly(Transform firePt)
    {
        this.transform.position = firePt.position;
        transform.rotation = firePt.rotation;
        rb.velocity = firePt.right * cfg.speed;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.contacts.Length > 0)
        {
            hitPt.x = other.contacts[0].point.x;
            hitPt.y = other.contacts[0].point.y;
        }
        // Player hits deal damage and show an effect, wall hits only show the effect, and other
        // layers do nothing here.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            var hit = other.rigidbody.GetComponent<IHitable>();
            if (hit != null)
            {
                hit.OnHit(cfg.Damage());
            }
            cfg.ShowHitEffect(hitPt);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            cfg.ShowHitEffect(hitPt);
        }
    }
}
public class EnemyController : EnemyBase, IAttackable
{
    public EnemyCfg cfg;
    Rigidbody2D rb;
    EnemyMove moveCtrl;
    EnemyWeapon weapon;
    EnemyFlash enemyFlash;

    /// <summary>
    /// Big attacks scale damage by one plus the ratio, e.g. 10 with ratio 0.5 removes 15. Life
    /// steal uses the unscaled attack. A dead enemy, waiting to go back to its pool, takes no hits.
    /// </summary>
    public void OnAttacked(float attack, PlayerItem playerItem)
    {
        if (state.Value == EnemyState.dead)
        {
            return;
        }
        float oldHp = hp.Value;
        Color hurtColor = Color.white;
        if (playerItem.IsBigAttack())
        {
            hp.Value -= attack * (1 + playerItem.BigAttackRatio());
            hurtColor = Color.yellow;
        }
        else
        {
            hp.Value -= attack;
        }
        // Life steal is computed from the raw attack even when a big attack scaled the damage.
        playerItem.SuckBlood(attack);
        // Shows the actual hp drop, rounded. For example, hp 3 hit for 7.4 falls to -4.4 and shows
        // 7.
        cfg.ShowHurtText(Mathf.RoundToInt(oldHp - hp.Value), transform.position + Vector3.up, hurtColor);
        if (enemyFlash != null)
        {
            enemyFlash.HitFlash();
        }
        if (hp.Value <= 0)
        {
            // The dead bomb fires before OnDead marks the enemy dead.
            if (playerItem.HasCfg(typeof(DeadBombCfg)))
            {
                playerItem.DeadBomb(this);
            }
            OnDead(playerItem.player);
        }
    }

    public void OnAttackedByKnife(float attack, PlayerItem playerItem)
    {
        OnAttacked(attack, playerItem);
        // Only an enemy that survived the knife gets the hit freeze.
        if (hp.Value > 0 && moveCtrl != null)
        {
            moveCtrl.OnHitByKnife();
        }
    }

    /// <summary>
    /// Lowers hp and shows the drop, without any death handling in this method.
    /// </summary>
    public void OnAttackedByPet(float attack)
    {
        float oldHp = hp.Value;
        hp.Value -= attack;
        Color hurtColor = Color.white;
        cfg.ShowHurtText(Mathf.RoundToInt(oldHp - hp.Value), transform.position + Vector3.up, hurtColor);

    }

    public virtual void Init(Vector3 pos,MapManager map)
    {
        hp.Value = cfg.HP();
        // Leftover subscriptions mean the previous spawn was not cleared. They are cleared now,
        // and Init retries two frames later rather than wiring a second set.
        if (disposables.Count > 0)
        {
            Debug.LogWarning("not clear Enemy");
            disposables.Clear();
            Observable.TimerFrame(2).Subscribe(_ =>
            {
                Init(pos, map);
            });
            return;
        }
        rb = GetComponent<Rigidbody2D>();
        moveCtrl = GetComponent<EnemyMove>();
        weapon = GetComponent<EnemyWeapon>();
        enemyFlash = GetComponentInChildren<EnemyFlash>();
        moveCtrl.Init(this, cfg.moveCfg);
        weapon.Init(this, cfg.weaponCfg);
        transform.position = pos;
        transform.parent = map.transform;
        // Restart, PreLoading or EndWin sends the enemy back to its pool. The subscription sits in
        // disposables, so it ends on return.
        MessageBroker.Default.Receive<GameState>().Where(s => s == GameState.Restart || s == GameState.PreLoading || s == GameState.EndWin).Subscribe(_ =>
        {
            cfg.Return(this);
        }, ex =>
        {

        }).AddTo(disposables);
    }

    /// <summary>
    /// Runs once: OnAttacked ignores hits on a dead enemy, and the dead state guard makes a repeat
    /// call drop nothing more.
    /// </summary>
    protected virtual void OnDead(PlayerControl player)
    {
        if (state.Value != EnemyState.dead)
        {
            rb.velocity = Vector2.zero;
            state.Value = EnemyState.dead;
            if (cfg.item != null)
            {
                cfg.item.PutItem(transform.position, player, cfg.itemNum);
            }

            if (cfg.exp > 0)
            {
                // Exp drops as oil items of up to 10 each. For example, exp 25 gives segNum 3 and
                // drops of 10, 10 and 5.
                int segNum = Mathf.CeilToInt(cfg.exp / 10.0f);
                int oilLeft = cfg.exp;
                for (int i = 0; i < segNum; ++i)
                {
                    cfg.oneOil.PutItem(transform.position, player, oilLeft > 10 ? 10 : oilLeft);
                    oilLeft -= 10;
                }
            }
            weapon.HideWeapon();
            // After 0.05 seconds the death effect plays at the enemy's position at that moment,
            // and the enemy returns to its pool.
            Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(_ =>
            {
                cfg.ShowDead(transform.position);
                cfg.Return(this);
            });
        }
    }

}
