using UnityEngine;

/// <summary>
/// A player weapon. Its damage ratio is effectRatio at level 1 and grows by nextRatio per level
/// above 1; eating a weapon pickup adds the weapon, or raises its level by the count.
/// </summary>
[CreateAssetMenu(fileName = "WeaponCfg", menuName = "Item/WeaponCfg")]
public class WeaponCfg : ItemCfg
{
    public BulletCfg bulletCfg;
    public PlayerBulletBase bulletPrefab;
    public float effectRatio = 1;
    public float nextRatio;
    /// <summary>
    /// Seconds between shots.
    /// </summary>
    public float fireInterval = 0.2f;
    public int numPerFire = 1;

    /// <summary>
    /// Example: effectRatio 2 and nextRatio 0.5 give 3 at level 3; levels below 1 count as 1.
    /// </summary>
    public override float EffectRatio(int itemCount = 1)
    {
        return effectRatio + nextRatio * (Mathf.Max(itemCount, 1) - 1);
    }

    public override void OnEatItem(PlayerControl player, int num = 1)
    {
        if (getSound != null)
        {
            player.GetComponent<PlayerItem>().PlaySound(getSound);
        }
        player.weaponManager.AddWeapon(this, num);
    }
}
