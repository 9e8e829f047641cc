/*
 * Button that pays out rewardInterface's reward for watching an ad of adsType. At most one click
 * passes per second. With AdsManager present, a click hides the button and shows the ad, and the
 * closing result chooses between OnAdsReward and OnNoReward. Without AdsManager, a click hides the
 * button and rewards at once. Init shows the button again only while an ad is ready.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AdsButton : MonoBehaviour
{
    public Button adsBtn;
    public AdsType adsType;
    public IAdsReward rewardInterface;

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
        }
        else
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1f))
                .Subscribe(_ =>
                {
                    adsBtn.gameObject.SetActive(false);
                    OnAdsRewarded();
                })
                .AddTo(this);
        }
    }

    public void Init()
    {
        if (AdsManager.Instance != null)
        {
            adsBtn.gameObject.SetActive(AdsManager.Instance.IsReady(adsType));
        }
    }

    private void OnAds()
    {
        // The button hides before the readiness check, so if no ad is ready it stays hidden until
        // Init runs again.
        adsBtn.gameObject.SetActive(false);
        if (AdsManager.Instance.IsReady(adsType))
        {
            AdsManager.Instance.ShowAd(adsType);
        }
    }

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
                OnAdsRewarded();
            }
            else
            {
                OnNoReward();
            }
        }
    }

    private void OnAdsRewarded()
    {
        if (rewardInterface != null)
        {
            // The reward position is always the origin, since the button passes no world position.
            rewardInterface.OnAdsReward(Vector3.zero);
        }
    }

    private void OnNoReward()
    {
        if (rewardInterface != null)
        {
            rewardInterface.OnNoReward();
        }
    }
}
