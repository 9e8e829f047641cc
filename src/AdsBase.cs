using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Base of the ad providers and of AdsManager. A provider pushes what its SDK reports into
/// stateSubject and resultSubject; listeners read both through AdsStateResutOb.
/// </summary>
public abstract class AdsBase : MonoBehaviour
{
    protected Subject<AdsState> stateSubject = new Subject<AdsState>();
    protected Subject<AdsResult> resultSubject = new Subject<AdsResult>();

    public abstract bool IsReady(AdsType adsType);

    protected abstract string GetSceneId(AdsType adsType);

    public abstract void ShowAd(AdsType adsType);

    public abstract void ShowTestView(AdsType adsType);

    public abstract void PreloadAd();

    public abstract void ReportRemoveAds(string isoCurrency, float price);

    /// <summary>
    /// Each state is paired with the last result emitted since subscribing; states that come
    /// before any result are dropped. A provider serves every type on the same subjects, so the
    /// type is not used here (AdsManager filters by it).
    /// </summary>
    public virtual IObservable<UniRx.Tuple<AdsState, AdsResult>> AdsStateResutOb(AdsType adsType)
    {
        return stateSubject.WithLatestFrom(resultSubject,
            (state, result) => new UniRx.Tuple<AdsState, AdsResult>(state, result));
    }
}
