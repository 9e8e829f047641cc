/*
 * Front for several ad providers, reached through the static Instance set in Awake. It reports
 * ready if any provider is ready, and ShowAd uses the first ready provider. Preload and payment
 * reports go to all providers. currentAdsType remembers the last shown type so that the merged
 * state streams pass events only for it.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class AdsManager : AdsBase
{
    public static AdsManager Instance;
    private AdsType currentAdsType;
    public AdsBase[] ads;

    private void Awake()
    {
        Instance = this;
    }

    private AdsBase GetAds(AdsType type)
    {
        for (var i = 0; i < ads.Length; i++)
        {
            // Provider order sets priority; when none is ready, the first provider gets the
            // request anyway.
            if (ads[i].IsReady(type))
            {
                return ads[i];
            }
        }

        return ads[0];
    }

    public override bool IsReady(AdsType adsType)
    {
        for (var i = 0; i < ads.Length; i++)
        {
            if (ads[i].IsReady(adsType))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsCurrent(AdsType adsType)
    {
        return currentAdsType == adsType;
    }

    protected override string GetSceneId(AdsType adsType)
    {
        return string.Empty;
    }

    public override void ShowAd(AdsType adsType)
    {
        if (AnalyticManager.Instance != null)
        {
            AnalyticManager.Instance.AdStart(adsType);
        }
        // This is set before the provider shows the ad, because providers such as NoAds emit every
        // event inside ShowAd and the stream filter reads this field.
        currentAdsType = adsType;
        GetAds(adsType).ShowAd(adsType);
    }

    public override void ShowTestView(AdsType adsType)
    {
        GetAds(adsType).ShowTestView(adsType);
    }

    public override void PreloadAd()
    {
        for (var i = 0; i < ads.Length; i++)
        {
            ads[i].PreloadAd();
        }
    }

    public override void ReportRemoveAds(string isoCurrency, float price)
    {
        for (var i = 0; i < ads.Length; i++)
        {
            ads[i].ReportRemoveAds(isoCurrency, price);
        }
    }

    /// <summary>
    /// Logs an offer on every subscription. Listens to every provider, so whichever one a later
    /// ShowAd picks is seen by this stream.
    /// </summary>
    public override IObservable<UniRx.Tuple<AdsState, AdsResult>> AdsStateResutOb(AdsType adsType)
    {
        if (AnalyticManager.Instance != null)
        {
            AnalyticManager.Instance.AdOffer(adsType);
        }
        // The filter is checked per event, so a replayLevel subscriber ignores events that follow
        // a ShowAd of AdBox.
        return Observable.Merge(ads.Select(a => a.AdsStateResutOb(adsType)).ToArray()).Where(_ => IsCurrent(adsType));
    }
}
