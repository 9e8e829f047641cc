/*
 * Door that leads to another map only after a rewarded replayLevel ad. Entering the map shows the
 * ad if one is ready. When the ad closes with a reward, the game pauses, the player is tweened
 * onto targetPos, and GameManager.EnterDoor is called with cfg after the door delay. Any other
 * closing result does nothing, so the door stays shut.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class AdDoor : EKeyDoor
{
    public MapDoorCfg cfg;
    public GameStatus gameStatus;
    public Animator anim;
    public LocalPlayerValue localPlayer;
    public Transform targetPos;
    public Vector2Value moveAxis;
    public string nameKey;
    public string desKey;
    public ItemDesValue itemDes;

    public AudioClip clipEnter;
    public AudioClip clipEixt;

    protected override void Start()
    {
        base.Start();
        if (AdsManager.Instance != null)
        {
            // Events pass only while replayLevel is the type AdsManager showed last, and AddTo
            // ends the subscription when this object is destroyed.
            AdsManager.Instance.AdsStateResutOb(AdsType.replayLevel)
                .Subscribe(t => { 
                    OnAdsStateChange(t.Item1, t.Item2); 
                })
                .AddTo(this);
        }


        playerInTrigger.Subscribe(b =>
        {
            OnPlayerInTrigger(b);
        }).AddTo(this);
    }

    private void OnPlayerInTrigger(bool b)
    {
        if (b)
        {
            // Standing in the trigger shows the door's name and description keys through itemDes;
            // leaving it does nothing here.
            itemDes.OnClick(new ItemDes(nameKey, desKey));
        }
    }

    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        Debug.Log("OnAdsStateChange " + state + " " + result);
        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(AdsType.replayLevel);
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

    /// <summary>
    /// Pauses the game and tweens the player to targetPos over 0.3 s after a 0.1 s delay, then
    /// AfterEnter runs once.
    /// </summary>
    private void OnAdsRewarded()
    {
        gameStatus.gameState.Value = GameState.Pause;
        anim.SetTrigger("open");
        // Sets moveAxis to the unit vector from the player to the target; for example, a target 3
        // right and 4 up gives (0.6, 0.8). AfterEnter sets it back to zero.
        moveAxis.prop.Value = (targetPos.position - localPlayer.prop.Value.transform.position).normalized;
        // The player reaches targetPos 0.4 s after the reward: a 0.1 s delay plus 0.3 s of
        // movement.
        localPlayer.prop.Value.transform.DOMove(targetPos.position, 0.3f)
            .SetDelay(0.1f)
            .OnComplete(AfterEnter);
    }

    private void OnNoReward()
    {
    }

    protected override void EnterMap()
    {
        base.EnterMap();

        if (AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.replayLevel))
        {
            AdsManager.Instance.ShowAd(AdsType.replayLevel);
        }
    }

    public void AfterEnter()
    {
        moveAxis.prop.Value = Vector2.zero;
        anim.SetTrigger("open");
        // EnterDoor therefore runs 4.6 s after the reward in total.
        Observable.Timer(TimeSpan.FromSeconds(4.2f))
            .Subscribe(_ => { AfterAnim(); });
    }

    private void AfterAnim()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.EnterDoor(null, transform.position, cfg);
        }
    }

    public void PlayEnter()
    {
        // PlayOneShot lets the enter and exit clips overlap; the object needs an AudioSource
        // component.
        GetComponent<AudioSource>().PlayOneShot(clipEnter);
    }

    public void PlayEixt()
    {
        GetComponent<AudioSource>().PlayOneShot(clipEixt);
    }
}
