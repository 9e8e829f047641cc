/*
 * Movement settings for enemies: speed, freeze time after hits, polling interval in frames and the
 * player positions to chase.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyMoveCfg", menuName = "Enemy/EnemyMoveCfg", order = 0)]
public class EnemyMoveCfg : ScriptableObject
{
    public PositionGroupValue playerGrp;
    public GameStatus gameStatus;
    public float moveSpeed = 4;
    public float frozenTime = 2;
    public int updateFrame = 3;
    public bool isStopMoveWhenBeHit = true;
}
