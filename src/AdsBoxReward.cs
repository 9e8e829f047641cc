/*
 * Ad reward that drops one copy of a random weapon the local player owns at the given position.
 */
using UnityEngine;

/// <summary>
/// 广告宝箱获取武器奖励
/// </summary>
[CreateAssetMenu(fileName = "AdsBoxReward", menuName = "Ads/AdsBoxReward", order = 0)]
public class AdsBoxReward : IAdsReward
{
    public LocalPlayerValue localPlayer;

    public override void OnAdsReward(Vector3 pos)
    {
        // With no player, no weapon manager or an empty weapon list, nothing is dropped.
        if (localPlayer.prop.Value != null && localPlayer.prop.Value.weaponManager != null)
        {
            var weaponManager = localPlayer.prop.Value.weaponManager;
            var weaponList = weaponManager.weaponList;
            if (weaponList.Count > 0)
            {
                //随机一个武器
                var index = Random.Range(0, weaponList.Count);
                // Integer Random.Range excludes the max, so 3 weapons give index 0, 1 or 2.
                var weapon = weaponList[index];

                weapon.cfg.PutItem(pos, localPlayer.prop.Value, 1);
            }
        }
    }

    public override void OnNoReward()
    {
        
    }
}
