/*
 * Applies the player's net damage to each enemy overlapping a circle of searchRadius around this
 * object. Each call handles at most ten, because hits go into a ten-slot buffer.
 */
using UnityEngine;

public class NetEffect : MonoBehaviour
{
    public ContactFilter2D filter2D;
    public float searchRadius = 5;
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[10];
    
    public void HitBy( PlayerItem player) {
        // A zero direction and zero distance make CircleCast act as an overlap test at the current
        // position.
        var count = Physics2D.CircleCast(this.transform.position, searchRadius, Vector2.zero, this.filter2D, this.hit2Ds, 0);
        if (count > 0) {
            for (int i = 0; i < count; i++)
            {
                var enemyControl =  this.hit2Ds[i].rigidbody.GetComponent<EnemyController>();
                this.OnHitEnemy(enemyControl, player);
            }
        }
    }

    private void OnHitEnemy(EnemyController enemy, PlayerItem player) {
        // Damage is read from the player for each enemy hit.
        float damage = player.NetDamage();
        enemy.OnAttacked(damage, player);
    }
}
