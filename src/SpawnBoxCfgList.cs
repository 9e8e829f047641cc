/*
 * Asset holding the box spawn entries that the brush places.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnBoxCfgList", menuName = " Spawn/SpawnBoxCfgList", order = 0)]
public class SpawnBoxCfgList : ScriptableObject
{
    public SpawnBoxCfg[] boxes;
}
