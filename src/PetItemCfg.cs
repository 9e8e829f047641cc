/*
 * Configures a pet item. Eating num of them records the count on the player's PlayerItem and, when
 * petCfg is set, places one pet per item. OnReset only defers to the base.
 */
using UniRx;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

[CreateAssetMenu(fileName= "PetItemCfg", menuName = "Item/PetItemCfg")]
public class PetItemCfg : ItemCfg
{
    public int amount;
    public PetCfg petCfg;
    
    public override float EffectRatio(int itemCount = 1)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl player,int num= 1)
    {
        player.GetComponent<PlayerItem>().SetPetNum(num);
        if (petCfg != null)
        {
            // One PutPet call per item, e.g. num 3 places three pets.
            for (int i = 0; i < num; i++)
            {
                petCfg.PutPet(player);
            }
        }
    }

    public override void OnReset()
    {
        base.OnReset();
    }
}
