using UnityEngine;

/// <summary>
/// The weapon list (the gun book pages); its entries are WeaponCfg assets.
/// </summary>
[CreateAssetMenu(fileName = "WeaponDic", menuName = "Data/WeaponDic", order = 0)]
public class WeaponDic : ItemDic
{
}
