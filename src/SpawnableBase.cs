using UnityEngine;


public class SpawnableBase : ISpawnable
{
    /// <summary>
    /// Read by OutSideBrush as the lower bound of a Random.Range over ints.
    /// </summary>
    public int minSpawnCount; //The minimum times this prefab can spawn in a level
    /// <summary>
    /// Exclusive upper bound when used by OutSideBrush.
    /// </summary>
    public int maxSpawnCount; //The maximum times this prefab can spawn in a level

    public bool spawnByWall; //If this object should be spawned near a wall (e.g. shelf)

    [Tooltip("Use 0 for random room, make sure spawn room isnt bigger than your room count")]
    public int spawnRoom;

    public int avoidRoom;

    public bool isRandom;

    public virtual void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager)
    {
    }
}
