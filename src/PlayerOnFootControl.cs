/*
 * Drives top-down movement on foot. Init routes the player's move axis to the rigidbody velocity,
 * and skill signals to a throttled jump that the animator plays. Entering and leaving the animator
 * states, seen through an ObservableStateMachineTrigger, locks input while the Jump or Hit state
 * plays. Entering Jump dashes the body at twice the config move speed with the hit box off, and
 * leaving either state stops the body and restores the hit box and input. Subscriptions collect in
 * disposables and are cleared on disable, so Init must run again after the object is re-enabled.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using System;
using Module.Logger;
using DG.Tweening;
using UnityEngine.Tilemaps;
using Module.Utils;
using TapticPlugin;

public class PlayerOnFootControl : PlayerMotion
{
    public Animator playerAnim;
    public Rigidbody2D rb;
    public Shooter shooter;
    public Collider2D hitBoxCollider;

    private PlayerControl player;
    private int deadId;
    private int vxId;
    private int vyId;
    private int speedId;
    private int jumpId;
    private int jumpHash;
    private int beHitId;
    private int beHitHash;
    /// <summary>
    /// Gate read by OnMoveAxis; it is false during the Jump and Hit states, so move input cannot
    /// overwrite the velocity those states set.
    /// </summary>
    private ReactiveProperty<bool> controlable = new ReactiveProperty<bool>(true);
    private CompositeDisposable disposables = new CompositeDisposable();
    /// <summary>
    /// Offsets tried in order by CheckInWall: the four orthogonal unit steps first, then the four
    /// diagonals, each of length √2.
    /// </summary>
    private Vector3[] dirs = new Vector3[]
    {
        Vector3.up,
        Vector3.right,
        Vector3.down,
        Vector3.left,
        new Vector3(1,1,0),
        new Vector3(-1,1,0),
        new Vector3(1,-1,0),
        new Vector3(-1,-1,0)
    };
    public override void Init(PlayerControl aplayer)
    {
        player = aplayer;
        rb.simulated = true;
        playerAnim.Rebind();
        shooter.Init(player);
        rb.velocity = Vector2.zero;
        rb.gravityScale = 0;
        controlable.Value = true;
        deadId = Animator.StringToHash("dead");
        vxId = Animator.StringToHash("vx");
        vyId = Animator.StringToHash("vy");
        speedId = Animator.StringToHash("speed");
        jumpId = Animator.StringToHash("jump");
        // State hashes are compared with fullPathHash, so they need the layer prefix; jumpId and
        // beHitId are the trigger parameters, not the states.
        jumpHash = Animator.StringToHash("Base Layer.Jump");
        beHitHash = Animator.StringToHash("Base Layer.Hit");
        beHitId = Animator.StringToHash("behit");

        // 跳跃
        var jumpTime = player.playerConfigValue.Value.jumpCoolTime;
        var jumpSpan = TimeSpan.FromSeconds(jumpTime);
        // The filter comes before ThrottleFirst, so a signal while standing still does not start
        // the cooldown; with 1 s, signals at 0.0, 0.4 and 1.2 s while moving jump at 0.0 and 1.2.
        player._SkillSignal
            .Where(_ => rb.velocity.magnitude > 0)
            .ThrottleFirst(jumpSpan)
            .Subscribe(_ =>
            {
                OnJump();
            }).AddTo(disposables).AddTo(this);

        // 移动
        player._MoveAxis
            .Subscribe(v => 
            {
                OnMoveAxis(v);
            }).AddTo(disposables).AddTo(this);
        // Clears the shared axis to zero, so input left from earlier play does not move the body
        // at start.
        player._MoveAxis.Value = Vector3.zero;

        // anim event
        playerAnim.GetBehaviour<ObservableStateMachineTrigger>()
            .OnStateEnterAsObservable().Subscribe(s => 
            {
                StateEnter(s);
            }).AddTo(disposables).AddTo(this);
        playerAnim.GetBehaviour<ObservableStateMachineTrigger>()
            .OnStateExitAsObservable().Subscribe(s =>
            {
                StateExit(s);
            }).AddTo(disposables).AddTo(this);
    }

    private IObservable<Vector2> SwitchMoveAxis(Vector2 v,IObservable<Vector2> moveAxis,IObservable<Vector2> zeroAxis)
    {
        if (v == Vector2.zero)
        {
            return zeroAxis;
        }
        return moveAxis;
    }

    private void StateEnter(ObservableStateMachineTrigger.OnStateInfo s)
    {
        if (s.StateInfo.fullPathHash == jumpHash)
        {
            controlable.Value = false;
            // The dash ignores stick tilt: with moveSpeed 5 and axis (0.3, 0.4), the normalized
            // (0.6, 0.8) gives velocity (6, 8), magnitude 10; a zero axis gives no dash.
            rb.velocity = player.playerConfigValue.Value.moveSpeed * 2 * player._MoveAxis.Value.normalized;
            hitBoxCollider.enabled = false;
        }
        else if (s.StateInfo.fullPathHash == beHitHash)
        {
            controlable.Value = false;
        }
    }
    private void StateExit(ObservableStateMachineTrigger.OnStateInfo s)
    {
        if(s.StateInfo.fullPathHash == jumpHash || s.StateInfo.fullPathHash == beHitHash)
        {
            // The body then stays at rest until the next move-axis value reaches OnMoveAxis.
            rb.velocity = Vector2.zero;
            controlable.Value = true;
            hitBoxCollider.enabled = true;
        }
    }

    private void OnDisable()
    {
        // Clear disposes the subscriptions but leaves the container usable for the next Init.
        disposables.Clear();
    }

    public override void OnDead()
    {
        playerAnim.SetTrigger(deadId);
        // Turning off simulation freezes the body; Init turns it back on.
        rb.simulated = false;
    }

    public void OnMoveAxis(Vector2 inputDir)
    {
        if (controlable.Value)
        {
            // Walking uses player.m_MoveSpeed, while the dash uses the config moveSpeed; the
            // animator speed is the raw input magnitude.
            rb.velocity = inputDir * player.m_MoveSpeed;
            playerAnim.SetFloat(speedId, inputDir.magnitude);
        }
    }

    private void OnJump()
    {
        TapticManager.Impact(ImpactFeedback.Light);
        
        // The current velocity is passed to the animator before the trigger, so the Jump state can
        // read the direction.
        playerAnim.SetFloat(vxId, rb.velocity.x);
        playerAnim.SetFloat(vyId, rb.velocity.y);
        playerAnim.SetTrigger(jumpId);
    }

    public override void OnHit()
    {
        playerAnim.SetTrigger(beHitId);
    }

    /// <summary>
    /// Runs only when pos is a wall: it moves the player to pos plus the first offset that lands on
    /// a floor cell that is not a wall, and if none qualifies the player stays put.
    /// </summary>
    private void CheckInWall(Vector3 pos)
    {
        var mapDispatch = GameManager.Instance.mapDispatch;
        if (mapDispatch.IsWall(pos))
        {
            for(int i=0;i< dirs.Length; ++i)
            {
                var d = dirs[i];
                if (TryMoveOut(pos + d))
                {
                    break;
                }
            }
        }
    }

    private bool TryMoveOut(Vector3 pos)
    {
        var mapDispatch = GameManager.Instance.mapDispatch;
        if (mapDispatch.IsFloor(pos) && !mapDispatch.IsWall(pos))
        {
            player.transform.position = pos;
            return true;
        }
        return false;
    }

    public override Rigidbody2D GetRigidbody2D()
    {
        return rb;
    }
}
