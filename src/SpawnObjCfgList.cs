/*
 * Asset holding the object spawn entries placed by the brush.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnObjCfgList", menuName = " Spawn/SpawnObjCfgList", order = 0)]
public class SpawnObjCfgList : ScriptableObject
{
    public SpawnObjCfg[] objs;
}
