/*
 * Shows a one-based chapter-stage label and reports level start. It then ends the cut scene after
 * durationTime seconds by calling MainManager. On some stages it shows an ad first and starts that
 * wait only after the ad closes.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutSceneManager : MonoBehaviour
{
    public LevelModel levelModel;
    public TextMeshPro levelText;

    public bool hasAd;
    // Start is called before the first frame update
    void Start()
    {
        
        if (levelText != null && levelModel!= null)
        {
            // Model values are zero-based, so chapter 0 stage 2 shows "1 - 3".
            levelText.text = $"{levelModel.chapterNum.Value+1} - {levelModel.travelBossCount.Value+1}";
        }
        if (AnalyticManager.Instance != null)
        {
            AnalyticManager.Instance.OnEnterMap();
        }
        
        // An ad needs hasAd, a stage past the first, a 1-in-10 roll (Range with ints returns 0–9),
        // and an end ad that is ready.
        if (hasAd 
            && levelModel.travelBossCount.Value > 0 
            && UnityEngine.Random.Range(0,10)==0
            && AdsManager.Instance != null
            && AdsManager.Instance.IsReady(AdsType.end))
        {
            // Subscribing before ShowAd makes sure the close state is seen; the subscription ends
            // with this object.
            AdsManager.Instance.AdsStateResutOb(AdsType.end)
            .Subscribe(t =>
                 {
                     OnAdsStateChange(t.Item1, t.Item2);
                 }).AddTo(this);
            
            AdsManager.Instance.ShowAd(AdsType.end);
        }
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(durationTime))
                .Subscribe(_ =>
                {
                    OnEnd();
                });
        }
    }

    public float durationTime = 5;

    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        // Only Closed ends the wait, so the total delay is the ad's length plus durationTime.
        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(AdsType.end);
            }
            Observable.Timer(TimeSpan.FromSeconds(durationTime))
                .Subscribe(_ =>
                {
                    OnEnd();
                });
        }
    }

    private void OnEnd()
    {
        if (MainManager.Instance!= null)
        {
            MainManager.Instance.OnCutSceneEnd();
        }
    }
}
