/*
 * Holds a bullet type's damage and speed and a lazily built pool of wall-hit effects, and scales
 * damage by DataStore's finishRoundRatio.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "EnemyBulletCfg", menuName = "Enemy/EnemyBulletCfg", order = 0)]
public class EnemyBulletCfg : ScriptableObject
{
    //子弹的伤害值
    public float damage;

    public AnimEffect shotEffectPrefab;
    public ObjectPooler<AnimEffect> shotWallPooler;
    //子弹的飞行速度, 比如火箭筒的子弹就需要设置的慢一些
    public float speed = 10f;
    
    public void Init()
    {
        if (shotWallPooler == null)
        {
            shotWallPooler = new ObjectPooler<AnimEffect>(shotEffectPrefab, null);
            shotWallPooler.PreloadAsync(3,3).Subscribe();
        }
    }
    
    //子弹碰到墙壁要播放的动画
    public void ShowHitEffect(Vector3 pos)
    {
        // If Init has not run yet, the pool is null and no effect is shown.
        if (shotWallPooler != null)
        {
            AnimEffect effect = shotWallPooler.Rent();
            effect.Init(shotWallPooler, pos);
        }
    }

    //返回该子弹最终的伤害值,  根据通过的关卡数来调整怪物的伤害值, 比如通过了2关，对玩家才是一个比较大的伤害
    public float Damage()
    {
        // With damage 20 and a ratio of 1.5, this returns 30.
        return damage * DataStore.Instance.finishRoundRatio;
    }
}
