/*
 * Sends gameplay analytics events through Unity Analytics and holds two values that remote
 * settings can override. Start subscribes to the game state stream, so a lose state sends
 * game-over and level-fail events. Those events carry the player level and the count of each
 * weapon. Other components call OnEnterMap, OnLeaveMap and OnGameStart directly, through the
 * static Instance set in Awake.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticManager : MonoBehaviour
{
    public LevelModel levelModel;
    public GameStatus gameStatus;
    public LocalPlayerValue localPlayer;

    /// <summary>
    /// Static so any code can read it without a reference; Start seeds it from the inspector
    /// default, and every RemoteSettings update overwrites it.
    /// </summary>
    public static bool adsEnable { get; private set; }
    
    public static string updateUrl{ get; private set;}
    public string defaultUpdateUrl = "null";

    public bool defaultAdsEnable;
    
    public static AnalyticManager Instance;
    /// <summary>
    /// Reused across runs: weapon keys from earlier runs stay until OnGameStart clears the
    /// dictionary, so a weapon no longer held still reports its last count.
    /// </summary>
    private Dictionary<string, object> para=new Dictionary<string, object>();
    private Dictionary<string, object> adspara=new Dictionary<string, object>();
    
    /// <summary>
    /// Level ids join chapter and stage, e.g. chapterNum 2 and travelBossCount 3 give "2_3".
    /// </summary>
    private string levelFmt = "{0}_{1}";

    void Awake()
    {
        Instance = this;
    }


    
    void Start()
    {
        gameStatus.gameState.Subscribe(s =>
        {
            OnGameStateChange(s);
        }).AddTo(this);
        // Defaults are assigned before the remote handler is attached, so both values hold
        // something even if no remote update ever arrives.
        adsEnable = defaultAdsEnable;
        updateUrl = defaultUpdateUrl;
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    private void HandleRemoteUpdate()
    {
        // A key missing from the remote settings falls back to the inspector default rather than
        // to false or null.
        adsEnable = RemoteSettings.GetBool("AdsEnable", defaultAdsEnable);
        updateUrl = RemoteSettings.GetString("UpdateUrl", defaultUpdateUrl);
    }

    string SetPara()
    {
        // Fills para for the game-over event and returns the level id; the player level key is
        // overwritten on each call.
        para["Lv"] = localPlayer.prop.Value.cfgCtrl.playerLevel.Value;

        var weaponList = MainPlayer.Instance.player.weaponManager.weaponList;
        foreach (var weapon in weaponList)
        {
            // One key per weapon config id, e.g. id 4 holding 2 becomes "Wp_4" = 2.
            para["Wp_"+weapon.cfg.id] = weapon.num.Value;
        }
        var levelId = string.Format(levelFmt, levelModel.chapterNum.Value, levelModel.travelBossCount.Value);

        return levelId;
    }
    
    //"Lv","Ep","Gd","It","Wp","Ch","Tr"
    void SetAdsPara( AdsType type)
    {
        // Short keys match the list above: type, level, experience, gold, distinct item count,
        // weapon count, chapter, stage.
        adspara["tp"] = type;
        adspara["Lv"] = localPlayer.prop.Value.cfgCtrl.playerLevel.Value;
        adspara["Ep"] = localPlayer.prop.Value.cfgCtrl.playerExp.Value;
        adspara["Gd"] = localPlayer.prop.Value.playerMoney.Value;
        adspara["It"] = MainPlayer.Instance.player.playerItem.itemCountDic.Count;
        adspara["Wp"] = MainPlayer.Instance.player.weaponManager.weaponList.Count;
        adspara["Ch"] = levelModel.chapterNum.Value;
        adspara["Tr"] = levelModel.travelBossCount.Value;
    }


    void OnGameStateChange(GameState s)
    {
        // Only the lose state is reported; every other state falls through with no event.
        switch (s)
        {
            case GameState.EndLose:

                var levelId = SetPara();
                AnalyticsEvent.GameOver(levelId, para);
                AnalyticsEvent.LevelFail(levelId);
                break;
        }
    }

    public void OnEnterMap()
    {
        var levelId = string.Format(levelFmt, levelModel.chapterNum.Value, levelModel.travelBossCount.Value);
        Debug.Log("levelStart "+ levelId);
        AnalyticsEvent.LevelStart(levelId);

    }

    public void OnLeaveMap()
    {
        var levelId = string.Format(levelFmt, levelModel.chapterNum.Value, levelModel.travelBossCount.Value);
        Debug.Log("levelComplete "+levelId);
        AnalyticsEvent.LevelComplete(levelId);

    }
    public void OnGameStart()
    {
        // Clearing here drops the weapon keys left over from the previous run before a new one
        // starts.
        para.Clear();
        AnalyticsEvent.GameStart();
    }

    public void AdStart(AdsType type)
    {
        
    }

    public void AdSkip(AdsType type)
    {
    }    
    public void AdFinish(AdsType type)
    {
    }

    public void AdOffer(AdsType type)
    {
    }

}
