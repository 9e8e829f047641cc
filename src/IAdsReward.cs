/*
 * ScriptableObject base for ad payouts: OnAdsReward receives a world position, and OnNoReward
 * covers the other results.
 */
using UnityEngine;

public abstract class IAdsReward : ScriptableObject
{
    public abstract void OnAdsReward(Vector3 pos);

    public abstract void OnNoReward();
}
