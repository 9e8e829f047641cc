/*
 * Melee enemy weapon that damages the first body found by a circle cast toward the target.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyKnifeCfg", menuName = "Enemy/EnemyKnifeCfg", order = 0)]
public class EnemyKnifeCfg : EnemyWeaponCfg
{
    public ContactFilter2D filter2D;

    public float hitRange=1.0f;
    public float hitRadius=0.5f;

    /// <summary>
    /// One-slot buffer, so the cast reports at most one hit and allocates nothing per attack.
    /// </summary>
    RaycastHit2D[] hit2Ds = new RaycastHit2D[1];

    public override void RealAttack(EnemyWeapon weapon, Vector3 targetPos)
    {
        Vector2 dir = Utility.Direction(targetPos, weapon.transform.position);
        if (attackSound != null && weapon.aSource != null)
        {
            weapon.aSource.PlayOneShot(attackSound);
        }
        // Sweeps a circle of hitRadius from the weapon along dir for hitRange units, keeping only
        // colliders that pass filter2D.
        var cnt = Physics2D.CircleCast(weapon.transform.position, hitRadius, dir, filter2D, hit2Ds, hitRange);
        if (cnt > 0)
        {
            var item = hit2Ds[0].rigidbody.GetComponent<IHitable>();
            if (item != null)
            {
                item.OnHit(Damage());
            }
        }
    }
}
