/*
 * Spawn entry that hands placement to its enemy config and ignores the parent.
 */
using UnityEngine;

[System.Serializable]
public class SpawnEnemyCfg : SpawnableBase
{
    public EnemyCfg enemyCfg;

    public override void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager)
    {
        enemyCfg.PutEnemy(pos, mapManager);
    }
}
