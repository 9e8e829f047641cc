/*
 * Moves an enemy by choosing a move state from its distance to the nearest player or to a given
 * target. Init must follow Awake. It initialises each MoveState and builds a distance stream
 * polled every few frames. The state with the highest utility score is picked, and its move signal
 * drives SetVelocity. Wall contact normals feed AddReflect so movement slides along walls. Bullet,
 * knife and bomb hits freeze the enemy by toggling ControlableStream and the hit animation.
 * Subscriptions go into the controller's disposables, so they end when the enemy returns to its
 * pool.
 */
using System;
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rb;
    [HideInInspector]
    public EnemyMoveCfg cfg;
    [HideInInspector]
    public Animator anim;

    ReactiveProperty<Vector2> speedVectorStream;
    ReactiveProperty<Vector2> reflectVectorStream = new ReactiveProperty<Vector2>();
    public ReactiveProperty<MoveState> stateStream;
    public MoveState[] states;

    EnemyBase controller;
    /// <summary>
    /// Indexed like states; SetColor uses it to tint the sprite for each move state.
    /// </summary>
    Color[] cColors = new[] { Color.green, Color.yellow, Color.red, Color.blue, Color.cyan };

    Transform trans;
    internal int speedId;
    internal int xId;
    internal int beHitId;
    public LayerMask bulletMask;
    public LayerMask wallMask;
    public BoolReactiveProperty ControlableStream = new BoolReactiveProperty(true);

    public ReactiveProperty<Vector3> targetPos;
    Transform targetTrans;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponentInChildren<Animator>();
        trans = transform;
        speedId = Animator.StringToHash("speed");
        xId = Animator.StringToHash("x");
        beHitId = Animator.StringToHash("behit");
    }

    public void Init(EnemyBase acontroller, EnemyMoveCfg acfg,Transform atargetTrans=null)
    {
        targetTrans = atargetTrans;
        // Rebind resets the animator so parameters from a previous spawn don't carry over.
        anim.Rebind();
        controller = acontroller;

        cfg = acfg;
        foreach (var state in states)
        {
            state.Init(this);
        }
        if (targetTrans != null)
        {
            // With a fixed target, targetPos follows that transform. Otherwise PlayerDistance
            // points targetPos at the nearest player's property.
            targetPos = targetTrans.ObserveEveryValueChanged(s => s.position).ToReactiveProperty().AddTo(controller.disposables);
        }
        // A state is emitted only when the best state changes, and the stream completes once hp is
        // zero or less.
        stateStream = PlayerDistanceStream(acontroller).Select(d => ChooseStateBaseOnUtility(d)).DistinctUntilChanged()
            .TakeWhile(_ => controller.hp.Value > 0)
            .ToReactiveProperty().AddTo(controller.disposables);

        // Switch keeps only the current state's move signal. Each signal becomes that state's
        // SpeedMap, and only while the game is in the level.
        speedVectorStream = stateStream
            .Select(s => s.MoveSignalStream(this))
            .Switch()
            .Where(_ => cfg.gameStatus.gameState.Value == GameState.InLevel)
            .Select(_=>stateStream.Value.SpeedMap(this))
            .ToReactiveProperty().AddTo(controller.disposables);
        speedVectorStream.Subscribe(
                v => SetVelocity(v)
            ).AddTo(controller.disposables).AddTo(controller);
        if (cfg.isStopMoveWhenBeHit)
        {
            HitByBulletStream().SelectMany(OnHitAnim).Subscribe().AddTo(controller.disposables).AddTo(controller);
        }
        HitWallStream();
        anim.SetFloat(xId, 1);
    }

    MoveState ChooseStateBaseOnUtility(float d)
    {
        // A score must exceed zero to count. Ties keep the earlier state, and if no score is
        // positive the result is null.
        float maxScore = 0;
        MoveState bestState = null;
        for (var i = 0; i < states.Length; i++)
        {
            var score = states[i].ComputeDistanceUtility(d);
            if (score > maxScore)
            {
                maxScore = score;
                bestState = states[i];
            }
        }

        return bestState;
    }

    public IObservable<Collision2D> HitByBulletStream()
    {
        // Hits after death are filtered out, so a dying enemy does not start the freeze.
        return this.OnCollisionEnter2DAsObservable().Where(col => col.CheckLayer(bulletMask)&&controller.hp.Value>0);
    }

    void HitWallStream()
    {
        this.OnCollisionStay2DAsObservable().Where(col => col.CheckLayer(wallMask)).Subscribe(SetReflectVector).AddTo(controller.disposables).AddTo(controller);
        this.OnCollisionExit2DAsObservable().Where(col => col.CheckLayer(wallMask)).Subscribe(ClearReflectVector).AddTo(controller.disposables).AddTo(controller);
    }

    void SetReflectVector(Collision2D col)
    {
        if (col != null)
        {
            if (col.contacts.Length > 0)
            {
                // Only the first contact's normal is kept, refreshed while touching a wall;
                // leaving the wall resets it to zero.
                reflectVectorStream.Value = col.contacts[0].normal;
            }
        }
    }
    void ClearReflectVector(Collision2D col)
    {
        reflectVectorStream.Value=Vector2.zero;    
    }

    IEnumerator OnHitAnim()
    {
        rb.velocity = Vector2.zero;
        anim.SetBool(beHitId, true);
        ControlableStream.Value = false;
        // The enemy stays frozen for frozenTime seconds with its velocity zeroed and
        // ControlableStream false.
        yield return new WaitForSeconds(cfg.frozenTime);
        ControlableStream.Value = true;
        anim.SetBool(beHitId, false);
    }

    public void OnHitByKnife()
    {
        StartCoroutine(OnHitAnim());
    }

    public void HitByBomb()
    {
        // The bomb freeze lasts twice frozenTime and stops if this component is disabled.
        if (controller.hp.Value > 0)
            Observable.FromCoroutine(OnHitByBomb).TakeUntilDisable(this).Subscribe().AddTo(controller.disposables);
    }

    IEnumerator OnHitByBomb()
    {
        anim.SetBool(beHitId, true);
        ControlableStream.Value = false;
        yield return new WaitForSeconds(2 * cfg.frozenTime);
        ControlableStream.Value = true;
        anim.SetBool(beHitId, false);
    }

    void SetVelocity(Vector2 v)
    {
        // Sleeping, dead or pooled enemies have their velocity left unchanged.
        if (controller.state.Value == EnemyState.active)
        {
            if (rb != null && anim != null)
            {
                // Speed is the wall-adjusted direction times moveSpeed times the current state's
                // speedRatio.
                rb.velocity = AddReflect(v) * cfg.moveSpeed * stateStream.Value.speedRatio;
                anim.SetFloat(speedId, rb.velocity.magnitude);
                SetAnimDir(rb.velocity);
            }
        }
    }

    Vector2 AddReflect(Vector2 v)
    {
        // Removes the part of v along the wall normal. For example, v (1,0) with normal (0.6,0.8)
        // gives dot 0.6 and (0.64,-0.48). When dot is within 0.2 of 1, v is rotated instead: v
        // (0,1) with normal (0,1) becomes (1,0). A zero normal leaves v as it is.
        var dotRatio = Vector2.Dot(v,reflectVectorStream.Value);
        if (Mathf.Abs(1 - dotRatio) < 0.2f)
        {
            var cross = Vector3.Cross(v, Vector3.forward);
            return new Vector2(cross.x, cross.y);
        }
        return v - dotRatio * reflectVectorStream.Value;
    }

    public void SetAnimDir(Vector2 vec)
    {
        // An x of exactly zero keeps the current facing.
        if (vec.x > 0)
        {
            anim.SetFloat(xId, 1);
        }
        else if (vec.x < 0)
        {
            anim.SetFloat(xId, -1);
        }
    }

    public IObservable<float> PlayerDistanceStream(EnemyBase acontroller)
    {
        // Polls every updateFrame frames, only in the level and while active, and emits only
        // changed distances.
        return Observable.IntervalFrame(cfg.updateFrame).Where(_ => cfg.gameStatus.gameState.Value == GameState.InLevel && acontroller.state.Value == EnemyState.active).Select(t =>
        {
            return PlayerDistance();
        }).DistinctUntilChanged();
    }

    public void SetColor(MoveState s)
    {
        for (var i = 0; i < states.Length; i++)
        {
            if (s == states[i])
            {
                GetComponentInChildren<SpriteRenderer>().color = cColors[i];
            }
        }
    }
    float PlayerDistance()
    {
        if (targetTrans != null)
        {
            return Utility.MyNormal(trans.position, targetPos.Value);
        }
        // Starts at 32, so players that far or farther are never chosen, and 32 is returned when
        // none is closer.
        float result = 1 << 5;
        foreach (var prop in cfg.playerGrp.props)
        {
            var newRes = Utility.MyNormal(trans.position, prop.Value);
            if (newRes < result)
            {
                result = newRes;
                targetPos = prop;
            }
        }
        return result;
    }

    public Vector2 PlayerDirection()
    {
        return Utility.Direction(targetPos.Value, trans.position);
    }

    public Vector3 PlayerTangent()
    {
        // Perpendicular to the direction toward the target, for sideways movement. It is zero when
        // standing on the target.
        Vector3 dir = targetPos.Value - trans.position;
        return Vector3.Cross(dir, Vector3.forward).normalized;
    }

    public void AnimMoveTowardsPlayer()
    {
        if (cfg.gameStatus.gameState.Value == GameState.InLevel)
        {
            // Writing the property directly pushes a velocity to its subscriber without waiting
            // for the state's signal.
            speedVectorStream.Value = PlayerDirection();
        }
    }

    public void AnimMoveStop()
    {

        speedVectorStream.Value = Vector2.zero;
    }
}
