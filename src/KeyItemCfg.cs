/*
 * Configures a key item that holds an amount. Its EffectRatio returns the item count unchanged.
 */
using UniRx;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

[CreateAssetMenu(fileName= "KeyItemCfg", menuName = "Item/KeyItemCfg")]
public class KeyItemCfg : ItemCfg
{
    public int amount;
    
    public override float EffectRatio(int itemCount = 1)
    {
        return itemCount;
    }
}
