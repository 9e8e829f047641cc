/*
 * Holds one enemy type's settings as an asset and owns the pools that spawn it. Init builds the
 * pools lazily on the first PutEnemy. Until then ShowDead does nothing, and Return and
 * ShowHurtText use pools that exist only after a PutEnemy. The hurt text pool is static, so every
 * EnemyCfg shares it. Each asset has its own enemy pool and death effect pool.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyCfg", menuName = "Enemy/EnemyCfg", order = 0)]
public class EnemyCfg : ScriptableObject
{
    public EnemyController prefab;
    public AnimEffect deathPrefab;
    public int hp;
    public int itemNum=1;
    public float deadDelayTime=1;
    public float hideRatio;
    public ItemCfg oneOil;
    public int exp;
    public ItemCfg item;
    public EnemyWeaponCfg weaponCfg;
    public EnemyMoveCfg moveCfg;
    public int preloadNum = 5;
    public HurtText hurtTextPrefab; 
    public bool isBoss;
    public string nameKey;
    public string descKey;
    public GameObject iconPrefab;


    ActorPooler<EnemyController> enemyPool;
    ObjectPooler<AnimEffect> deadAnimPool;
    private static ActorPooler<HurtText> hurtTextPooler;

    public int HP()
    {
        // Scales base hp by the store's round ratio and then rounds. For example, hp 10 at ratio
        // 1.25 gives 12.5, which Mathf.RoundToInt rounds to the even 12.
        return Mathf.RoundToInt(hp * DataStore.Instance.finishRoundRatio);
    }

    void Init()
    {
        if (enemyPool == null)
        {
            enemyPool = new ActorPooler<EnemyController>(prefab);
            // Bosses skip preloading, so their first Rent has to create the instance.
            if (!isBoss)
            {
                // Subscribe is what starts the preload; without it nothing would be created ahead
                // of time.
                enemyPool.PreloadAsync(preloadNum).Subscribe();
            }
        }

        if (hurtTextPooler == null)
        {
            hurtTextPooler = new ActorPooler<HurtText>(hurtTextPrefab);
            hurtTextPooler.PreloadAsync(3).Subscribe();
        }

        // An enemy with no death prefab gets no pool, and ShowDead treats that as no effect.
        if (deadAnimPool == null && deathPrefab != null)
        {
            deadAnimPool = new ObjectPooler<AnimEffect>(deathPrefab);
            deadAnimPool.PreloadAsync(preloadNum).Subscribe();
        }
    }

    public void PutEnemy(Vector3 position,MapManager map)
    {
        Init();
        var enemy = enemyPool.Rent();
        enemy.Init(position, map);
    }

    

    public void ShowDead(Vector3 pos)
    {
        if (deadAnimPool != null)
        {
            var effect = deadAnimPool.Rent();
            effect.Init(deadAnimPool, pos);
        }
    }
    public void Return(EnemyController enemy)
    {
        if (enemy != null)
        {
            enemyPool.Return(enemy);
        }
    }

    public void ShowHurtText(int num, Vector3 position, Color color)
    {
        var text = hurtTextPooler.Rent();
        text.text.color = color;
        // The text goes back to the shared pool when the float animation's observable emits.
        text.FlowText(num, position).Subscribe(_ =>
        {
            hurtTextPooler.Return(text);
        });
    }
}
