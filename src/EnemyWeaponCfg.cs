/*
 * Base for enemy weapon assets. Subclasses override Init, Fire or RealAttack, which do nothing
 * here.
 */
using UnityEngine;

public abstract class EnemyWeaponCfg : ScriptableObject
{
    public GameStatus gameStatus;
    public AudioClip attackSound;
    public EnemyBulletCfg bulletCfg;
    public float damage;
    public float attackCoolTime = 2;
    public int focusIntervalFrame = 3;

    public virtual void Init(EnemyWeapon weapon)
    {

    }

    public virtual void Fire(EnemyWeapon weapon)
    {

    }

    public virtual void RealAttack(EnemyWeapon weapon, Vector3 targetPos)
    {

    }

    public virtual float Damage()
    {
        // A bullet config's damage takes priority. Otherwise damage is scaled by the round ratio,
        // so 4 at ratio 1.5 gives 6.
        if (bulletCfg != null)
            return bulletCfg.Damage();
        return damage * DataStore.Instance.finishRoundRatio;
    }
}
