/*
 * Configures a food item. Eating num of them adds amount × num to the player's HP. EffectRatio
 * returns the item count as is.
 */
using UniRx;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

[CreateAssetMenu(fileName= "FoodCfg", menuName = "Item/FoodCfg")]
public class FoodCfg : ItemCfg
{
    public int amount;
    
    public override float EffectRatio(int itemCount = 1)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl player,int num =1 )
    {
        player.playerHP.Value += amount* num;
    }
}
