using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// The player's owned items (counts by ItemCfg.id) and the item-driven combat formulas; bullets,
/// rockets and nets carry it to the enemies they hit. Owned RocketCfg and NetCfg items launch here.
/// </summary>
public class PlayerItem : MonoBehaviour
{
    public PlayerControl player;
    public AudioSource audioSource;
    /// <summary>
    /// Enemy layers, for the dead bomb's blast.
    /// </summary>
    public ContactFilter2D enemyFilter;
    public Dictionary<int, ItemCfgAndNum> itemCountDic = new Dictionary<int, ItemCfgAndNum>();

    private RaycastHit2D[] hit2Ds = new RaycastHit2D[10];
    private float nextRocketTime, nextNetTime;
    private Transform launchPt;

    void Start()
    {
        // Owned rockets and nets launch by themselves while the living player is in a level.
        Observable.EveryUpdate()
            .Where(_ => player.gameStatus != null && player.gameStatus.gameState.Value == GameState.InLevel && player.playerHP.Value > 0)
            .Subscribe(_ => LaunchItems())
            .AddTo(this);
    }

    /// <summary>
    /// Each owned launcher fires at the nearest living enemy within its range, then waits its
    /// interval; with no enemy in range it waits for one.
    /// </summary>
    void LaunchItems()
    {
        var rocket = (RocketCfg)Find(typeof(RocketCfg))?.cfg;
        var target = rocket == null ? null : LaunchTarget(rocket.range, rocket.interval, ref nextRocketTime);
        if (target != null)
        {
            if (launchPt == null)
            {
                launchPt = new GameObject("LaunchPt").transform;
                launchPt.SetParent(transform, false);
            }
            Vector3 dir = target.transform.position - transform.position;
            launchPt.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            rocket.Launch(launchPt, this);
        }
        var net = (NetCfg)Find(typeof(NetCfg))?.cfg;
        target = net == null ? null : LaunchTarget(net.range, net.interval, ref nextNetTime);
        if (target != null)
        {
            net.Launch(target.transform.position, this);
        }
    }

    /// <summary>
    /// Once nextTime has come, the nearest living enemy within range; nextTime then moves on by
    /// interval.
    /// </summary>
    EnemyController LaunchTarget(float range, float interval, ref float nextTime)
    {
        if (Time.time < nextTime) return null;
        var target = NearestEnemy(transform.position, range);
        if (target != null)
        {
            nextTime = Time.time + interval;
        }
        return target;
    }

    /// <summary>
    /// The nearest living enemy within range of center (rockets, nets and the shooter's auto focus).
    /// </summary>
    public EnemyController NearestEnemy(Vector3 center, float range)
    {
        int count = Physics2D.CircleCast(center, range, Vector2.zero, enemyFilter, hit2Ds, 0);
        EnemyController best = null;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < count; i++)
        {
            if (hit2Ds[i].rigidbody == null) continue;
            var enemy = hit2Ds[i].rigidbody.GetComponent<EnemyController>();
            if (enemy == null || enemy.state.Value != EnemyState.active || enemy.hp.Value <= 0) continue;
            float d = (enemy.transform.position - center).sqrMagnitude;
            if (d < bestDistance)
            {
                bestDistance = d;
                best = enemy;
            }
        }
        return best;
    }

    PlayerConfig Config()
    {
        return player.playerConfigValue.Value;
    }

    public void AddItem(ItemCfg cfg, int num)
    {
        ItemCfgAndNum entry;
        if (!itemCountDic.TryGetValue(cfg.id, out entry))
        {
            entry = new ItemCfgAndNum(cfg, 0);
            itemCountDic.Add(cfg.id, entry);
        }
        entry.num.Value += num;
    }

    /// <summary>
    /// Whether an owned item (count above 0) has a cfg of the given type.
    /// </summary>
    public bool HasCfg(Type cfgType)
    {
        return Find(cfgType) != null;
    }

    ItemCfgAndNum Find(Type cfgType)
    {
        foreach (var entry in itemCountDic.Values)
        {
            if (entry.num.Value > 0 && cfgType.IsInstanceOfType(entry.cfg))
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// A critical hit, with the level's bigAttackPossibility.
    /// </summary>
    public bool IsBigAttack()
    {
        return UnityEngine.Random.Range(0f, 1f) < Config().bigAttackPossibility;
    }

    /// <summary>
    /// The critical bonus: a big attack deals attack * (1 + bigAttack).
    /// </summary>
    public float BigAttackRatio()
    {
        return Config().bigAttack;
    }

    /// <summary>
    /// The player's base damage against an enemy, the level's damage; bullets multiply it by their
    /// damageRatio and the weapon's ratio.
    /// </summary>
    public float StickEffect(EnemyController enemy)
    {
        return Config().damage;
    }

    /// <summary>
    /// A rocket hit: the level's damage times the owned RocketCfg's EffectRatio(count).
    /// </summary>
    public float RocketEffect(EnemyController enemy)
    {
        return Config().damage * ItemRatio(typeof(RocketCfg));
    }

    /// <summary>
    /// A net hit: the level's damage times the owned NetCfg's EffectRatio(count).
    /// </summary>
    public float NetDamage()
    {
        return Config().damage * ItemRatio(typeof(NetCfg));
    }

    /// <summary>
    /// EffectRatio(count) of the owned item of that cfg type; 0 when none is owned.
    /// </summary>
    float ItemRatio(Type cfgType)
    {
        var entry = Find(cfgType);
        return entry == null ? 0 : entry.cfg.EffectRatio(entry.num.Value);
    }

    /// <summary>
    /// With an owned SuckBloodCfg, heals its ratio x EffectRatio(count) of the attack, up to max HP.
    /// </summary>
    public void SuckBlood(float attack)
    {
        var entry = Find(typeof(SuckBloodCfg));
        if (entry == null || player.playerHP.Value <= 0) return;
        float heal = attack * ((SuckBloodCfg)entry.cfg).ratio * entry.cfg.EffectRatio(entry.num.Value);
        player.playerHP.Value = Mathf.Min(player.playerHP.Value + heal, player.playerMaxHP.Value);
    }

    /// <summary>
    /// The dying enemy explodes: every other living enemy within the owned DeadBombCfg's radius
    /// takes damage * EffectRatio(count) and, if it survives, is stunned.
    /// </summary>
    public void DeadBomb(EnemyController enemy)
    {
        var entry = Find(typeof(DeadBombCfg));
        if (entry == null) return;
        var bomb = (DeadBombCfg)entry.cfg;
        float damage = bomb.damage * bomb.EffectRatio(entry.num.Value);
        int count = Physics2D.CircleCast(enemy.transform.position, bomb.radius, Vector2.zero, enemyFilter, hit2Ds, 0);
        // Copied first: the hits below can set off further bombs that reuse the buffer.
        var targets = new List<EnemyController>();
        for (int i = 0; i < count; i++)
        {
            if (hit2Ds[i].rigidbody == null) continue;
            var other = hit2Ds[i].rigidbody.GetComponent<EnemyController>();
            if (other != null && other != enemy && other.state.Value == EnemyState.active && other.hp.Value > 0)
            {
                targets.Add(other);
            }
        }
        foreach (var other in targets)
        {
            if (other.hp.Value <= 0) continue;
            other.OnAttacked(damage, this);
            var move = other.GetComponent<EnemyMove>();
            if (move != null)
            {
                move.HitByBomb();
            }
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (audioSource != null && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Nothing in the game reads the pet count; the pets themselves stand on the map.
    /// </summary>
    public void SetPetNum(int num)
    {
    }

    /// <summary>
    /// Drops every owned item for a new run; each cfg gets its OnReset.
    /// </summary>
    public void Clear()
    {
        foreach (var entry in itemCountDic.Values)
        {
            entry.cfg.OnReset();
        }
        itemCountDic.Clear();
    }
}
