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
        weapon.gameObject.SetActive(true);
        cfg.Init(this);
        // The knife attacks through the "attack" animation, whose AnimRealAttack event lands the hit.
        attackByAnim = cfg is EnemyKnifeCfg;

        attackLoop = new CompositeDisposable();
        attackLoop.AddTo(controller.disposables);
        Observable.IntervalFrame(cfg.focusIntervalFrame)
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
            && move.targetPos != null;
    }

    /// <summary>
    /// Turns the pivot so its right axis faces the target.
    /// </summary>
    void Focus()
    {
        Vector3 dir = move.targetPos.Value - weapon.position;
        weapon.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
    }

    void Attack()
    {
        Focus();
        if (attackByAnim)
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
        if (controller.hp.Value > 0)
        {
            cfg.RealAttack(this, move.targetPos.Value);
        }
    }

    /// <summary>
    /// On death: stops attacking and hides the gun.
    /// </summary>
    public void HideWeapon()
    {
        attackLoop.Clear();
        weapon.gameObject.SetActive(false);
    }
}
