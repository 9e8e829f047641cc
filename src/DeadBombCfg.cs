using UnityEngine;

/// <summary>
/// Owned item that makes an enemy the player kills explode: PlayerItem.DeadBomb hurts the enemies
/// within radius by damage times EffectRatio(count) and stuns them.
/// </summary>
[CreateAssetMenu(fileName = "DeadBombCfg", menuName = "Item/DeadBombCfg")]
public class DeadBombCfg : ItemCfg
{
    public float radius = 2;
    public float damage = 10;
}
