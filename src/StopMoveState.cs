using UnityEngine;

/// <summary>
/// Stands still. Its small utility holds at every distance, so an enemy with this state always has
/// one to pick (EnemyMove finds none when every score is zero).
/// </summary>
[CreateAssetMenu(fileName = "StopMoveState", menuName = "Enemy/MoveState/Stop", order = 0)]
public class StopMoveState : MoveState
{
    public float utility = 0.1f;

    public override float ComputeDistanceUtility(float distance)
    {
        return utility;
    }

    public override Vector2 SpeedMap(EnemyMove move)
    {
        return Vector2.zero;
    }
}
