/*
 * Spawns one enemy of the set config at this object's position.
 */
using UnityEngine;

public class EnemySpawnPt : MonoBehaviour, IPutable
{
    public EnemyCfg enemy;
    public void PutOn(MapManager map)
    {
        if (enemy != null)
        {
            enemy.PutEnemy(transform.position, map);
        }
    }
}
