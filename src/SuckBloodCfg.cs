using UnityEngine;

/// <summary>
/// Owned item that steals life: while the player owns it, each hit heals ratio x EffectRatio(count)
/// of the unscaled attack (PlayerItem.SuckBlood).
/// </summary>
[CreateAssetMenu(fileName = "SuckBloodCfg", menuName = "Item/SuckBloodCfg")]
public class SuckBloodCfg : ItemCfg
{
    public float ratio = 0.1f;
}
