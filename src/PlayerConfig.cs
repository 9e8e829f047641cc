using Module.Logger;
using Module.Utils;
using UnityEngine;
using UniRx;

/// <summary>
/// One level's stats; the defaults are also used for levels outside the list.
/// </summary>
[System.Serializable]
public class PlayerConfig
{
    public int hp = 100;
    public int exp = 1;
    public int money = 10;
    public float damage = 5f;
    public float attackPerSecond = 10f;
    public float moveSpeed = 5;
    /// <summary>
    /// 吃到小块的倍率
    /// </summary>
    public float luckyRatio = 0;
    /// <summary>
    /// 吃到大块的倍率
    /// </summary>
    public float bigAttack = 2;
    /// <summary>
    /// 吃到吃大块的概率
    /// </summary>
    public float bigAttackPossibility = 0.1f;
    /// <summary>
    /// 每秒回血
    /// </summary>
    public float curePerSecond = 2;
    /// <summary>
    /// 擦弹概率增伤
    /// </summary>
    public float hideRatio = 0.3f;

    /// <summary>
    /// Seconds between accepted dodge jumps.
    /// </summary>
    public float jumpCoolTime = 1;
}
