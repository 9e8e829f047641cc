/*
 * Ad button that reports the outcome as a stream instead of calling a reward object. Subscribers
 * to OnAdsClickRewardObservable get true for a reward and false for a failed or skipped ad.
 * Without AdsManager, a click hides the button and emits true directly. Clicks are throttled to
 * one per second.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AdsButtonObservable : MonoBehaviour
{
    public Button adsBtn;
    public AdsType adsType;

    /// <summary>
    /// Owned here; outside code sees it only through OnAdsClickRewardObservable.
    /// </summary>
    private Subject<bool> rewardSignal = new Subject<bool>();

    private void Start()
    {
        if (AdsManager.Instance != null)
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1f))
                .Subscribe(_ => OnAds())
                .AddTo(this);
            AdsManager.Instance.AdsStateResutOb(adsType)
                .Subscribe(t => { OnAdsStateChange(t.Item1, t.Item2); })
                .AddTo(this);
            // Visibility is set once at Start; nothing here shows the button again later.
            adsBtn.gameObject.SetActive(AdsManager.Instance.IsReady(adsType));
        }
        else
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1f))
                .Subscribe(_ =>
                {
                    adsBtn.gameObject.SetActive(false);
                    rewardSignal.OnNext(true);
                })
                .AddTo(this);
        }
    }

    public IObservable<bool> OnAdsClickRewardObservable()
    {
        return rewardSignal.AsObservable();
    }

    private void OnAds()
    {
        // Unlike AdsButton, the button stays visible after a click.
        if (AdsManager.Instance.IsReady(adsType))
        {
            AdsManager.Instance.ShowAd(adsType);
        }
    }

    /// <summary>
    /// Each Closed emits once: true when rewarded, false on Error or Skip, nothing for newRound.
    /// </summary>
    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(adsType);
            }

            if (result == AdsResult.Rewarded)
            {
                rewardSignal.OnNext(true);
            }
            else if (result == AdsResult.Error || result == AdsResult.Skip)
            {
                rewardSignal.OnNext(false);
            }
        }
    }
}
