using System;
using System.Linq;
using UnityEngine;
using UniRx;
using Module.Logger;
using Module.Utils;

public class PlayerConfigControl : MonoBehaviour
{

    public ReactiveProperty<PlayerConfig> prop;
    public ReactiveProperty<bool> fullLevel;
    public IntReactiveProperty playerLevel = new IntReactiveProperty();
    public IntReactiveProperty playerExp = new IntReactiveProperty();

    public PlayerConfigLevelList levelList;

    /// <summary>
    /// The streams are built only on the first call; later calls just set level and experience.
    /// </summary>
    public void Init(int initLevel,int initExp)
    {
        Debug.Log($"PlayerConfigControl init level {initLevel} exp {initExp}");
        playerLevel.Value = initLevel;
        playerExp.Value = initExp;
        if (prop == null)
        {
            prop = playerLevel.Select(l => levelList.GetLevel(l)).ToReactiveProperty();
            // fullLevel becomes true at the last index of the level list; built once, before the
            // level can change, so the HUD's Max sees it turn true.
            fullLevel = playerLevel.Select(l => l == levelList.cfgs.Length-1).ToReactiveProperty();
            playerExp.Subscribe(e => 
            {
                // Experience is compared against the current level's exp threshold, and only one
                // level is gained per change, up to the last index of the level list.
                if (e >= prop.Value.exp)
                {
                    playerLevel.Value = Mathf.Clamp(playerLevel.Value + 1, 0, levelList.cfgs.Length - 1);
                }
            }).AddTo(this);
        }
    }

    /// <summary>
    /// Experience threshold of the previous level, or 0 at level 0 and below.
    /// </summary>
    public int LastLevelExp()
    {
        if (playerLevel.Value <= 0) return 0;
        int l = Mathf.Clamp(playerLevel.Value - 1, 0,levelList.cfgs.Length);
        return levelList.cfgs[l].exp;
    }
}
