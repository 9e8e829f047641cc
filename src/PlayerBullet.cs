/*
 * Handles a player bullet's collisions according to the other object's layer. A wall shows a hit
 * effect at the first contact point. An enemy takes damage from the item's stick effect, scaled by
 * the config damage ratio and the weapon ratio. A movable item takes damage from those two ratios
 * alone.
 */
using UnityEngine;

public class PlayerBullet : PlayerBulletBase
{
    private Vector3 hitPt = Vector3.zero;
    private void OnCollisionEnter2D(Collision2D other)
    {
        // 记录碰撞点
        if (other.contacts != null && other.contacts.Length > 0)
        {
            // hitPt keeps its previous value when a collision reports no contacts, so the wall
            // effect can appear at an older point.
            hitPt.x = other.contacts[0].point.x;
            hitPt.y = other.contacts[0].point.y;
        }
        
        // 击中障碍物，移动障碍物，怪物
        if (other.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            // 击中墙壁(音效)
            cfg.ShowHitWall(hitPt);
        }
        else if(other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // 攻击
            var enemy = other.gameObject.GetComponent<EnemyController>();
            if (enemy != null)
            {
                // For example, a stick effect of 10, a damageRatio of 1.5 and a weaponRatio of 2
                // give 30 damage.
                float damage = playerItem.StickEffect(enemy) * cfg.damageRatio * weaponRatio;


                if (other.contacts != null && other.contacts.Length > 0)
                {
                    // 特效音效
                    cfg.ShowHitEnemy(other.contacts[0]);
                }

                // Damage is applied after the hit effect is shown.
                enemy.OnAttacked(damage, playerItem);
            }
        }
        else if(other.gameObject.layer == LayerMask.NameToLayer("MoveItem"))
        {
            var moveItem = other.gameObject.GetComponent<IAttackable>();
            float damage = cfg.damageRatio * weaponRatio;
            cfg.ShowHitWall(hitPt);
            if(moveItem != null)
            {
                moveItem.OnAttacked(damage, playerItem);
            }
        }

    }
}
