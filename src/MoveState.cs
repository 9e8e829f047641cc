using System;
using UniRx;
using UnityEngine;

/// <summary>
/// One movement behaviour of an enemy. EnemyMove asks every state for its utility at the current
/// player distance and moves by the best one. The asset is shared by all enemies, so per-enemy
/// data stays on EnemyMove.
/// </summary>
public abstract class MoveState : ScriptableObject
{
    public float speedRatio = 1;

    public virtual void Init(EnemyMove move)
    {
    }

    /// <summary>
    /// Score of this state at a player distance; the highest positive score wins.
    /// </summary>
    public abstract float ComputeDistanceUtility(float distance);

    /// <summary>
    /// When the direction is taken again: every updateFrame frames of the enemy's move cfg.
    /// </summary>
    public virtual IObservable<Unit> MoveSignalStream(EnemyMove move)
    {
        return Observable.IntervalFrame(move.cfg.updateFrame).Select(_ => Unit.Default);
    }

    /// <summary>
    /// Direction of movement for this tick.
    /// </summary>
    public abstract Vector2 SpeedMap(EnemyMove move);
}
