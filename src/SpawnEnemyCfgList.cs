/*
 * Asset holding the enemy spawn entries used by the brush.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnEnemyCfgList", menuName = " Spawn/SpawnEnemyCfgList", order = 0)]
public class SpawnEnemyCfgList : ScriptableObject
{
    public SpawnEnemyCfg[] enemys;
}
