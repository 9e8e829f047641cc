/*
 * Ad reward that sets earnValue to the current value of scoreVale.
 */
using UnityEngine;

/// <summary>
/// 广告赚钻石
/// </summary>
[CreateAssetMenu(fileName = "AdsEarnDiamond", menuName = "Ads/AdsEarnDiamond", order = 0)]
public class AdsEarnDiamond : IAdsReward
{
    public IntValue earnValue;
    public IntValue scoreVale;

    public override void OnAdsReward(Vector3 pos)
    {
        // This overwrites rather than adds: a score of 40 makes earnValue 40, whatever it held
        // before.
        earnValue.prop.Value = scoreVale.prop.Value;
    }

    public override void OnNoReward()
    {
    }
}
