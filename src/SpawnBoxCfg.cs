/*
 * Spawns the box prefab under the given parent, half a unit below the chosen point, then calls
 * Init on it.
 */
using UnityEngine;

[System.Serializable]
public class SpawnBoxCfg : SpawnableBase
{
    public Box boxPrefab;

    public override void PutOnMap(Vector3 pos, Transform parent, MapManager map)
    {
        var obj = GameObject.Instantiate(boxPrefab);
        obj.transform.SetParent(parent);
        obj.transform.position = pos + Vector3.down * .5f;
        obj.Init();
    }
}
