using UniRx;
using UnityEngine;

/// <summary>
/// Provider that is always ready and rewards instantly.
/// </summary>
public class AdsUnity : AdsBase
{
    public override bool IsReady(AdsType adsType)
    {
        return true;
    }

    public override void PreloadAd()
    {
    }

    public override void ReportRemoveAds(string isoCurrency, float price)
    {
    }

    /// <summary>
    /// Emits the full sequence synchronously, Rewarded before Closed as the SDK reports them, so
    /// Closed subscribers see the reward.
    /// </summary>
    public override void ShowAd(AdsType adsType)
    {
        stateSubject.OnNext(AdsState.Started);
        resultSubject.OnNext(AdsResult.newRound);
        resultSubject.OnNext(AdsResult.Rewarded);
        stateSubject.OnNext(AdsState.Closed);
    }

    public override void ShowTestView(AdsType adsType)
    {
    }

    protected override string GetSceneId(AdsType adsType)
    {
        return string.Empty;
    }
}
