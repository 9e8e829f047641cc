using UnityEngine;

/// <summary>
/// Walks straight toward the player while the distance is above minDistance and at most
/// maxDistance; stands while the enemy is stunned by a hit.
/// </summary>
[CreateAssetMenu(fileName = "ChaseMoveState", menuName = "Enemy/MoveState/Chase", order = 0)]
public class ChaseMoveState : MoveState
{
    public float minDistance = 2;
    public float maxDistance = 12;
    public float utility = 1;

    public override float ComputeDistanceUtility(float distance)
    {
        return distance > minDistance && distance <= maxDistance ? utility : 0;
    }

    public override Vector2 SpeedMap(EnemyMove move)
    {
        if (!move.ControlableStream.Value)
        {
            return Vector2.zero;
        }
        return move.PlayerDirection();
    }
}
