/*
 * Drives a boss enemy's entry and death around two timelines. AfterEnter pauses the game, sends
 * the start timeline to showStream and hides the boss for its duration. It then shows the boss,
 * mirrors its hp into bossHP and resumes play. On death it plays a pooled explosion; a second
 * later it marks the win, returns itself to its cfg, plays the end timeline, and then grants exp
 * and drops items.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class BossControl : EnemyController, IAfterEnter
{
    public AnimEffect deadboomSmall;
    public ObjectPooler<AnimEffect> deadboomSmallPool;
    public AnimEffect deadboomBig;
    public ObjectPooler<AnimEffect> deadboomBigPool;
    public FloatValue bossHP; //boss的当前血量
    public FloatValue bossMaxHP;
    public StartShowCfgValue showStream;
    public PlayableAsset bossStartShow;
    public PlayableAsset bossEndShow;
    public GameStatus gameStatus;
    
    public PositionValue bossPosition;
    public  override void Init(Vector3 pos, MapManager  map)
    {
        base.Init(pos,map);
       
        
        if (deadboomSmallPool == null)
        {
            deadboomSmallPool = new ObjectPooler<AnimEffect>(deadboomSmall, null);
            deadboomSmallPool.PreloadAsync(5,1).Subscribe();
        }

        if (deadboomBigPool == null)
        {
            deadboomBigPool = new ObjectPooler<AnimEffect>(deadboomBig, null);
            deadboomBigPool.PreloadAsync(5,1).Subscribe();
        }

        // bossMaxHP is set from the cfg on each Init, while bossHP only starts tracking in
        // AfterEnter.
        bossMaxHP.prop.Value = cfg.HP();
        bossPosition.Init(gameObject);
    }

    //boss战斗开场动画
    public void AfterEnter(MapManager map)
    {
        gameStatus.gameState.Value = GameState.Pause;
        WaitTimeLine(bossStartShow).Subscribe(_ =>
        {
            gameObject.SetActive(true);
            hp.Subscribe(h =>bossHP.prop.Value =h).AddTo(this);
            gameStatus.gameState.Value = GameState.InLevel;
        });
       
    }

    private IObservable<long> WaitTimeLine(PlayableAsset timeline)
    {
        // Force-notify makes subscribers react even when the same timeline asset is sent again.
        // The timer is not bound to this object, so it still fires while the boss is inactive.
        showStream.prop.SetValueAndForceNotify(timeline);
        gameObject.SetActive(false);
        return Observable.Timer(TimeSpan.FromSeconds(timeline.duration));
    }

    
    protected override void OnDead(PlayerControl player)
    {
        // Guards against a second death call running the explosion and win sequence twice.
        if (state.Value == EnemyState.dead) return;
        //播放敌人死了要播放的动画
        state.Value = EnemyState.dead;
     
        AnimEffect boom = deadboomBigPool.Rent();
        boom.Init(deadboomBigPool,  transform.position);
            
        //敌人表现死了后需要延迟1s


        Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ =>
        {
            //游戏胜利
            EndDelay(player);
        });
    }

    private void EndDelay(PlayerControl player)
    {
        gameStatus.gameState.Value = GameState.EndWin;
        
       
        cfg.Return(this);

        WaitTimeLine(bossEndShow).Subscribe(_ =>
        {
            //需要死亡喷出associatedIteme
            gameStatus.gameState.Value = GameState.InLevel;
            // Rewards are given only after the end timeline, at the boss's position.
            player.cfgCtrl.playerExp.Value += cfg.exp;
            if (cfg.item != null)
            {
                cfg.item.PutItem(transform.position, player, cfg.itemNum);
            }
        });

    }
}
