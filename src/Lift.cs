/*
 * Lift door. On entry it pauses the game, plays the open animation, disables wallCol, and tweens
 * the local player to targetPos over 0.3 s after a 0.2 s delay, with moveAxis pointing toward the
 * target. When the tween completes, the lift closes and plays closeClip. After 1.5 s more it asks
 * GameManager to enter the door with no target map.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class Lift : EKeyDoor {
    public MapDoorCfg cfg;
    public GameStatus gameStatus;
    public Animator anim;
    public AudioClip closeClip;
    public Collider2D wallCol;
    public LocalPlayerValue localPlayer;
    public Transform targetPos;
    public Vector2Value moveAxis;

    protected override void EnterMap() {
        base.EnterMap();
        this.gameStatus.gameState.Value = GameState.Pause;
        this.anim.SetTrigger("open");
        this.wallCol.enabled = false;

        this.localPlayer.prop.Value.transform.
            DOMove(this.targetPos.position,0.3f)
            .SetDelay(0.2f).OnComplete(() => this.AfterEnter());
        // The direction is computed when the tween is queued, before the delay starts. AfterEnter
        // resets it to zero once the player arrives.
        this.moveAxis.prop.Value = (this.targetPos.position - this.localPlayer.prop.Value.transform.position).normalized;
    }

    private void AfterEnter() {
        this.moveAxis.prop.Value = Vector2.zero;
        this.anim.SetTrigger("close");
        if(SoundManager.Instance != null)
            SoundManager.Instance.PlayAudioClip(this.closeClip);
        // The 1.5 s wait separates the close trigger from EnterDoor.
        Observable.Timer(TimeSpan.FromSeconds(1.5f))
            .Subscribe(_ => AfterAnim());
    }

    private void AfterAnim() {
        GameManager.Instance.EnterDoor(null, this.transform.position, this.cfg);
    }

}
