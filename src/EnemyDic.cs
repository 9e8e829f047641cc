/*
 * Asset that lists enemy configs in a single array.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyDic", menuName = "Enemy/EnemyDic", order = 0)]
public class EnemyDic : ScriptableObject
{
    public EnemyCfg[] cfgs;
}
