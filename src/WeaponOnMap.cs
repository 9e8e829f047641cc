/*
 * Shows a weapon pickup on the map. After the base setup, it labels the optional text with the
 * level.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

public class WeaponOnMap : ItemOnMap
{
    public override void Init(ItemCfg acfg, int anum, Vector3 position, PlayerControl player=null, MapManager map=null)
    {
        base.Init(acfg, anum, position, player, map);
        if (numText!= null)
        {
            // A level above one shows, e.g. num 3 gives "Lv 3"; num 1 leaves it blank.
            numText.text = num >1 ? "Lv "+num : string.Empty;
        }
    }
}
