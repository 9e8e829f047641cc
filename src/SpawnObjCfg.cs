/*
 * Spawn entry that places its object config, shifted within a unit circle when isRandom is set.
 */
using UnityEngine;

[System.Serializable]
public class SpawnObjCfg : SpawnableBase
{
    public ObjExplodeCfg objCfg;

    public override void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager)
    {
        Vector3 randomPos = isRandom ? (Vector3)UnityEngine.Random.insideUnitCircle : Vector3.zero;
        objCfg.PutOnMap(pos + randomPos, parent, mapManager);
    }
}
