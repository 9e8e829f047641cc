/*
 * Box whose opening is paid for by an AdBox ad instead of a price. Opening shows the ad. When the
 * ad closes with a reward, the box waits 0.5 s, hands ItemPlacePt's position to rewardInterface,
 * plays the open sound and marks itself opened. Any other result only calls
 * rewardInterface.OnNoReward.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

//广告宝箱，打开一个附赠武器
public class AdsBox : Box
{
    public AdsType adsType;
    public IAdsReward rewardInterface;
    public string nameKey;
    public string desKey;
    public ItemDesValue itemDes;

    protected override void Start()
    {
        base.Start();
        if (AdsManager.Instance != null)
        {
            // AddTo ends this subscription when the box is destroyed.
            AdsManager.Instance.AdsStateResutOb(AdsType.AdBox)
                .Subscribe(t => { OnAdsStateChange(t.Item1, t.Item2); })
                .AddTo(this);
        }

        playerInTrigger.Subscribe(b =>
        {
            OnPlayerInTrigger(b);
        }).AddTo(this);
    }

    private void OnPlayerInTrigger(bool b)
    {
        if (b && itemDes != null)
        {
            itemDes.OnClick(new ItemDes(nameKey, desKey));
        }
    }

    public override void Init()
    {
        opened.SetValueAndForceNotify(false);
        // Lower boxes draw in front: y = 2.3 gives round(36.8) = 37, so the order is -37, while y
        // = -1 gives 16.
        GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 16f) * -1;
    }

    protected override bool CanOpen()
    {
        if (AdsManager.Instance != null)
        {
            // With no ad ready the box cannot open, whatever the base conditions say.
            return AdsManager.Instance.IsReady(AdsType.AdBox) && base.CanOpen();
        }

        return false;
    }

    protected override void DoOpen()
    {
        if (AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            // This only starts the ad; the box is marked opened later, in OnAdsRewarded.
            AdsManager.Instance.ShowAd(AdsType.AdBox);
        }
    }

    protected override string PriceText()
    {
        if (AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            return I18n.__("Watch Ads Get Item");
        }

        // The label is empty when no ad can be shown.
        return string.Empty;
    }


    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(AdsType.AdBox);
            }

            if (result == AdsResult.Rewarded)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.5f))
                    .Subscribe(_ => { OnAdsRewarded(); });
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
            rewardInterface.OnAdsReward(ItemPlacePt.position);
        }

        // The open sound is skipped when the audio source's object is inactive.
        if (audioSource != null && audioSource.gameObject.activeSelf)
        {
            audioSource.PlayOneShot(
                boxAudioCfg.openedAudioClip);
        }

        // Forcing notification makes opened subscribers react even when the value is already true.
        opened.SetValueAndForceNotify(true);
    }

    private void OnNoReward()
    {
        if (rewardInterface != null)
        {
            rewardInterface.OnNoReward();
        }
    }
}
