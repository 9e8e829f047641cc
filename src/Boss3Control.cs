/*
 * Boss enemy that pauses the game for an intro timeline, then resumes play and copies its HP into
 * a shared value. It also keeps two pools of explosion effects. On death it spawns a big
 * explosion, waits one second, plays an outro timeline, and then grants experience and drops
 * items. Both shows go through WaitTimeLine, which pushes the timeline to showStream, hides the
 * boss, and returns a timer that lasts the timeline's duration. During each show
 * gameStatus.gameState is Pause or EndWin, and it returns to InLevel afterwards.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class Boss3Control : EnemyController, IAfterEnter {
    public AnimEffect deadboomSmall;
    public ObjectPooler<AnimEffect> deadboomSmallPool;
    public AnimEffect deadboomBig;
    public ObjectPooler<AnimEffect> deadboomBigPool;

    public FloatValue bossHP;
    public FloatValue bossMaxHP;
    
    public StartShowCfgValue showStream;
    public PlayableAsset bossStartShow;
    public PlayableAsset bossEndShow;
    public GameStatus gameStatus;

    public PositionValue bossPosition;

    public override void Init(Vector3 pos, MapManager map) {
        base.Init(pos, map);
        
        // A pool is created only when none is assigned, and it is preloaded with five instances.
        // The empty Subscribe is what starts the asynchronous preload.
        if (this.deadboomSmallPool == null) {
            this.deadboomSmallPool = new ObjectPooler<AnimEffect>(deadboomSmall);
            this.deadboomSmallPool.PreloadAsync(5).Subscribe();
        }

        if (this.deadboomBigPool == null) {
            this.deadboomBigPool = new ObjectPooler<AnimEffect>(deadboomBig);
            this.deadboomBigPool.PreloadAsync(5).Subscribe();
        }
        
        this.bossMaxHP.prop.Value = this.cfg.HP();
        this.bossPosition.Init(this.gameObject);
    }

    public void AfterEnter(MapManager map) {
        
        this.gameStatus.gameState.Value = GameState.Pause;
        // Current HP begins mirroring into bossHP only after the intro timer fires.
        this.WaitTimeLine(bossStartShow)
            .Subscribe(_ => {
                this.gameObject.SetActive(true);
                this.hp
                    .Subscribe( h => {this.bossHP.prop.Value = h;})
                    .AddTo(this);
                this.gameStatus.gameState.Value = GameState.InLevel;
            });
    }

    IObservable<long> WaitTimeLine(PlayableAsset timeline) {
        // Force-notify makes sure listeners react even if the same timeline was sent before.
        this.showStream.prop.SetValueAndForceNotify(timeline);
        this.gameObject.SetActive(false);
        return Observable.Timer(TimeSpan.FromSeconds(timeline.duration));
    }
    
    protected override void OnDead(PlayerControl player) {
        // The dead-state guard turns repeated death calls into no-ops, so only one explosion and
        // one EndDelay are scheduled.
        if (this.state.Value != EnemyState.dead) {
            this.state.Value = EnemyState.dead;
            var animEffect = deadboomBigPool.Rent();
            // The effect receives its pool so it can return itself through AnimEffect.OnEnd.
            animEffect.Init(this.deadboomBigPool, this.transform.position);
            Observable.Timer(TimeSpan.FromSeconds(1.0f))
                .Subscribe(_ => this.EndDelay(player))
                ;
        }
    }
    
    void EndDelay(PlayerControl player) {
        this.gameStatus.gameState.Value = GameState.EndWin;
        cfg.Return(this);
        this.WaitTimeLine(bossEndShow)
            .Subscribe(_ => {
                this.gameStatus.gameState.Value = GameState.InLevel;
                // Experience and items are given only after the outro timeline's duration has
                // passed.
                player.cfgCtrl.playerExp.Value += cfg.exp;
                if (cfg.item != null) {
                    cfg.item.PutItem(this.transform.position, player, cfg.itemNum);
                }
            });
    }
}
