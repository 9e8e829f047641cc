/*
 * Ad reward that increments rotateCount each time an ad pays out; Reset sets it back to 0.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "AdsRotateAgain", menuName = "Ads/AdsRotateAgain", order = 0)]
public class AdsRotateAgain : IAdsReward
{
    public IntReactiveProperty rotateCount = new IntReactiveProperty();

    public void Reset()
    {
        rotateCount.Value = 0;
    }

    public override void OnAdsReward(Vector3 pos)
    {
        ++rotateCount.Value;
    }

    public override void OnNoReward()
    {
    }
}
