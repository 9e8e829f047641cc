using UnityEngine;

/// <summary>
/// Settings of a player bullet, the player-side twin of EnemyBulletCfg. The hit effects come from
/// pools built on first use; a missing prefab shows nothing.
/// </summary>
[CreateAssetMenu(fileName = "BulletCfg", menuName = "Data/BulletCfg", order = 0)]
public class BulletCfg : ScriptableObject
{
    public float damageRatio = 1;
    public float speed = 10f;
    /// <summary>
    /// Seconds before a bullet that hit nothing ends.
    /// </summary>
    public float vanishTime = 2f;
    public AnimEffect hitWallEffectPrefab;
    public AnimEffect hitEnemyEffectPrefab;

    private ObjectPooler<AnimEffect> hitWallPool;
    private ObjectPooler<AnimEffect> hitEnemyPool;

    public void ShowHitWall(Vector3 pos)
    {
        if (hitWallPool == null && hitWallEffectPrefab != null)
        {
            hitWallPool = new ObjectPooler<AnimEffect>(hitWallEffectPrefab);
        }
        ShowEffect(hitWallPool, pos);
    }

    public void ShowHitEnemy(ContactPoint2D contact)
    {
        if (hitEnemyPool == null && hitEnemyEffectPrefab != null)
        {
            hitEnemyPool = new ObjectPooler<AnimEffect>(hitEnemyEffectPrefab);
        }
        ShowEffect(hitEnemyPool, contact.point);
    }

    private void ShowEffect(ObjectPooler<AnimEffect> pool, Vector3 pos)
    {
        if (pool != null)
        {
            var effect = pool.Rent();
            effect.Init(pool, pos);
        }
    }
}
