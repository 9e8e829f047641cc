using UniRx;
using UnityEngine;

/// <summary>
/// Ad-free provider: always ready, grants the reward at once without showing anything.
/// </summary>
public class NoAds : AdsBase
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
    /// Rewarded fires before Closed, as the SDK reports them, so a Closed handler pairs with the
    /// reward.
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
