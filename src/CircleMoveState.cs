using UnityEngine;

/// <summary>
/// Circles the player (moves along the tangent) while the distance is from minDistance up to
/// maxDistance; stands while the enemy is stunned by a hit.
/// </summary>
[CreateAssetMenu(fileName = "CircleMoveState", menuName = "Enemy/MoveState/Circle", order = 0)]
public class CircleMoveState : MoveState
{
    public float minDistance = 0;
    public float maxDistance = 2;
    public float utility = 1;

    public override float ComputeDistanceUtility(float distance)
    {
        return distance >= minDistance && distance <= maxDistance ? utility : 0;
    }

    public override Vector2 SpeedMap(EnemyMove move)
    {
        if (!move.ControlableStream.Value)
        {
            return Vector2.zero;
        }
        return move.PlayerTangent();
    }
}
