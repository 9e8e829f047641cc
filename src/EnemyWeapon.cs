using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Runs an enemy's EnemyWeaponCfg: while the game is InLevel and the enemy active with a target,
/// it turns the weapon toward the target every focusIntervalFrame frames and attacks every
/// attackCoolTime seconds. The target is the nearest player EnemyMove picked.
/// </summary>
public class EnemyWeapon : MonoBehaviour
{
    public Animator anim;
    public AudioSource aSource;
    /// <summary>
    /// Aiming pivot; bosses point it at their own fire points.
    /// </summary>
    public Transform weapon;
    public Transform firePoint;

    private EnemyController controller;
    private EnemyWeaponCfg cfg;
    private EnemyMove move;
    private CompositeDisposable attackLoop;
    private bool attackByAnim;
    private int attackId;

    void Awake()
    {
        if (anim == null) anim = GetComponentInChildren<Animator>();
        if (aSource == null) aSource = GetComponent<AudioSource>();
        attackId = Animator.StringToHash("attack");
    }

    /// <summary>
    /// Called on every placement; the loop ends with the controller's disposables (return to the
    /// pool) or at HideWeapon.
    /// </summary>
    public void Init(EnemyController acontroller, EnemyWeaponCfg acfg)
    {
        controller = acontroller;
        cfg = acfg;
        move = GetComponent<EnemyMove>();
        if (weapon != null && weapon != transform)
        {
            weapon.gameObject.SetActive(true);
        }
        cfg.Init(this);
        // A cfg without a Fire of its own (the knife) attacks through the "attack" animation,
        // whose AnimRealAttack event lands the hit.
        attackByAnim = cfg.GetType().GetMethod("Fire").DeclaringType == typeof(EnemyWeaponCfg);

        if (attackLoop != null)
        {
            attackLoop.Clear();
        }
        attackLoop = new CompositeDisposable();
        attackLoop.AddTo(controller.disposables);
        Observable.IntervalFrame(Mathf.Max(cfg.focusIntervalFrame, 1))
            .Where(_ => CanAttack())
            .Subscribe(_ => Focus())
            .AddTo(attackLoop);
        Observable.Interval(TimeSpan.FromSeconds(cfg.attackCoolTime))
            .Where(_ => CanAttack())
            .Subscribe(_ => Attack())
            .AddTo(attackLoop);
    }

    bool CanAttack()
    {
        return cfg.gameStatus.gameState.Value == GameState.InLevel
            && controller.state.Value == EnemyState.active
            && controller.hp.Value > 0
            && move != null && move.targetPos != null;
    }

    /// <summary>
    /// Turns the pivot (or the fire point when there is none) so its right axis faces the target.
    /// </summary>
    void Focus()
    {
        var pivot = weapon != null ? weapon : firePoint;
        if (pivot == null) return;
        Vector3 dir = move.targetPos.Value - pivot.position;
        if (dir.x == 0 && dir.y == 0) return;
        pivot.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
    }

    void Attack()
    {
        Focus();
        if (attackByAnim && anim != null)
        {
            anim.SetTrigger(attackId);
        }
        cfg.Fire(this);
    }

    /// <summary>
    /// Animation event (directly or through BossAnimCall): the melee hit lands now.
    /// </summary>
    public void AnimRealAttack()
    {
        if (cfg != null && controller != null && controller.hp.Value > 0 && move != null && move.targetPos != null)
        {
            cfg.RealAttack(this, move.targetPos.Value);
        }
    }

    /// <summary>
    /// On death: stops attacking and hides the gun.
    /// </summary>
    public void HideWeapon()
    {
        if (attackLoop != null)
        {
            attackLoop.Clear();
        }
        if (weapon != null && weapon != transform)
        {
            weapon.gameObject.SetActive(false);
        }
    }
}
