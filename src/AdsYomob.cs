/*
 * Ad provider backed by TGSDK that turns its callbacks into the AdsBase state and result streams.
 * Start initializes the SDK 0.1 s after the object starts, and IsReady and ShowAd look up a scene
 * id per ad type. PreloadAd registers the callbacks before asking the SDK to preload. It must run
 * before any show for Started, Closed or result events to be emitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Together;
using UnityEngine;

public class AdsYomob : AdsBase
{
    private const string IosAppId = "YOUR_IOS_APP_ID";

    private const string AndroidAppId_cn = "YOUR_ANDROID_CN_APP_ID";

    private const string AndroidAppId_gp = "YOUR_ANDROID_GP_APP_ID";

    private const string AndroidAppId_gp_survior = "YOUR_ANDROID_GP_SURVIVOR_APP_ID";


    private const string add_weapon_self_cn = "YOUR_ADD_WEAPON_SELF_CN_SCENE_ID";

    private const string replay_level_cn = "YOUR_REPLAY_LEVEL_CN_SCENE_ID";

    private const string end_cut_scene_cn = "YOUR_END_CUT_SCENE_CN_SCENE_ID";

    //复活
    private const string relive_cn = "YOUR_RELIVE_CN_SCENE_ID";

    private const string add_weapon_self_gp = "YOUR_ADD_WEAPON_SELF_GP_SCENE_ID";

    private const string replay_level_gp = "YOUR_REPLAY_LEVEL_GP_SCENE_ID";

    private const string end_cut_scene_gp = "YOUR_END_CUT_SCENE_GP_SCENE_ID";

    private const string relive_gp = "YOUR_RELIVE_GP_SCENE_ID";

    private const string add_weapon_self_ios = "YOUR_ADD_WEAPON_SELF_IOS_SCENE_ID";

    private const string replay_level_ios = "YOUR_REPLAY_LEVEL_IOS_SCENE_ID";

    private const string end_cut_scene_ios = "YOUR_END_CUT_SCENE_IOS_SCENE_ID";

    private const string relive_ios = "YOUR_RELIVE_IOS_SCENE_ID";

    private static Action<string> startCallback;

    private static Action<string> cacheFinishedCallback;

    private static Action<string> loadFinishedCallback;

    private static Action<string> showStartCallback;

    private static Action<string> showFailedCallback;

    private static Action<string> showSuccessCallback;

    private static Action<string> closeCallback;

    private void Awake()
    {
        // This only logs; readiness is checked per call through CouldShowAd rather than tracked
        // here.
        TGSDK.SDKInitFinishedCallback = (msg) =>
        {
            Debug.Log("TGSDK Init finished : " + msg);
        };
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        // The app id passed is AndroidAppId_gp_survior on every platform.
        TGSDK.Initialize(AndroidAppId_gp_survior);
    }

    public override bool IsReady(AdsType adsType)
    {
        var sceneId = GetSceneId(adsType);
        // CouldShowAd is queried twice: once for the log and once for the result.
        Debug.Log("isReady " + adsType + " " + TGSDK.CouldShowAd(sceneId));
        return TGSDK.CouldShowAd(sceneId);
    }

    protected override string GetSceneId(AdsType adsType)
    {
        switch (adsType)
        {
            case AdsType.AdBox:
                return add_weapon_self_gp;
            case AdsType.end:
                return end_cut_scene_gp;
            case AdsType.replayLevel:
                return replay_level_gp;
            case AdsType.relive:
                return relive_gp;
            // Types without a scene id map to an empty string, which is then passed on to
            // CouldShowAd and ShowAd.
            default:
                return String.Empty;
        }
    }

    public override void ShowAd(AdsType adsType)
    {
        var sceneId = GetSceneId(adsType);
        if (TGSDK.CouldShowAd(sceneId))
        {
            // Opened is emitted before the SDK call; Started follows later, from
            // AdShowSuccessCallback.
            stateSubject.OnNext(AdsState.Opened);
            TGSDK.ShowAd(sceneId);
        }
        else
        {
            // When the scene cannot show, no state is emitted, so Closed never arrives for this
            // request.
            Debug.Log("Scene " + sceneId + " could not to show");
        }
    }

    public override void ShowTestView(AdsType adsType)
    {
        var sceneId = GetSceneId(adsType);
        TGSDK.ShowTestView(sceneId);
    }

    public override void PreloadAd()
    {
        TGSDK.PreloadAdSuccessCallback = (msg) =>
        {
            Debug.Log("PreloadAdSuccessCallback : " + msg);
            // The message is treated as a comma-separated list of scene ids, and each one is
            // logged separately.
            var split = System.Text.RegularExpressions.Regex.Split(msg, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (var sceneId in split)
                Debug.Log(string.Format("TGSDK Scene [{0}]", sceneId));
        };
        TGSDK.PreloadAdFailedCallback = (msg) =>
        {
            Debug.Log("PreloadAdFailedCallback : " + msg);
        };
        TGSDK.CPAdLoadedCallback = (msg) =>
        {
            Debug.Log("CPAdLoadedCallback : " + msg);
        };
        TGSDK.VideoAdLoadedCallback = (msg) =>
        {
            Debug.Log("VideoAdLoadedCallback : " + msg);
        };
        TGSDK.AdShowSuccessCallback = (msg) =>
        {
            // Started together with newRound marks the start of one ad, ahead of its reward
            // result.
            stateSubject.OnNext(AdsState.Started);
            resultSubject.OnNext(AdsResult.newRound);
            Debug.Log("AdShowSuccessCallback : " + msg);
        };
        TGSDK.AdShowFailedCallback = (msg) =>
        {
            // A failed show emits only Error; Closed comes only from AdCloseCallback.
            resultSubject.OnNext(AdsResult.Error);
            Debug.Log("AdShowFailedCallback : " + msg);
        };
        TGSDK.AdCompleteCallback = (msg) =>
        {
            Debug.Log("AdCompleteCallback : " + msg);
        };
        TGSDK.AdCloseCallback = (msg) =>
        {
            stateSubject.OnNext(AdsState.Closed);
            Debug.Log("AdCloseCallback : " + msg);
        };
        TGSDK.AdClickCallback = (msg) =>
        {
            Debug.Log("AdClickCallback : " + msg);
        };
        TGSDK.AdRewardSuccessCallback = (msg) =>
        {
            // Rewarded and Skip come from the reward callbacks, while Closed from AdCloseCallback
            // ends the ad for listeners waiting on it.
            resultSubject.OnNext(AdsResult.Rewarded);
            Debug.Log("AdRewardSuccessCallback : " + msg);
        };
        TGSDK.AdRewardFailedCallback = (msg) =>
        {
            resultSubject.OnNext(AdsResult.Skip);
            Debug.Log("AdRewardFailedCallback : " + msg);
        };
        // Preloading is requested after every callback is set.
        TGSDK.PreloadAd();
    }

    public override void ReportRemoveAds(string isoCurrency, float price)
    {
        // The same price is passed for both amount arguments of the paying-user tag.
        TGSDK.TagPayingUser(TGPayingUser.TGSmallPaymentUser, isoCurrency, price, price);
    }
}
