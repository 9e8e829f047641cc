/*
 * Config asset for explodable map objects, holding hp, candidate sprites, a prefab and a prize
 * table. Objects come from one of two static pools shared by all configs and chosen by isMove.
 * Each pool is created on first use from the prefab of the config that first needs it. PutOnMap
 * rents an object, positions it and returns it on the first Restart or PreLoading state unless the
 * map is destroyed first. Return is used after an explosion.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(menuName = "MapObj/ObjExplodeCfg", fileName = "ObjExplodeCfg", order = 0)]
public class ObjExplodeCfg : ScriptableObject
{
    public int hp;
    public Sprite[] sprites;
    public ObjExplode prefab;
    public BoxCfg boxcfg;
    public bool isMove;

    static ObjectPooler<ObjExplode> poolerStatic;
    static ObjectPooler<ObjExplode> poolerMove;
    public void Init()
    {
        if (isMove)
        {
            if (poolerMove == null)
            {
                poolerMove = new ObjectPooler<ObjExplode>(prefab, null);
                // Subscribe starts the asynchronous preload of a pool instance.
                poolerMove.PreloadAsync(1, 1).Subscribe();
            }
        }
        else
        {
            if (poolerStatic == null)
            {
                poolerStatic = new ObjectPooler<ObjExplode>(prefab, null);
                poolerStatic.PreloadAsync(1, 1).Subscribe();
            }
        }
    }


    public Sprite GetSprite()
    {
        if (sprites.Length > 0)
        {
            return sprites[Random.Range(0, sprites.Length)];
        }
        return null;
    }




    public void PutOnMap(Vector3 pos, Transform parent, MapManager map)
    {
        Init();
        ObjectPooler<ObjExplode> pooler = isMove ? poolerMove : poolerStatic;
        ObjExplode obj = pooler.Rent();
        obj.transform.SetParent(parent);
        obj.transform.position = pos;
        obj.transform.rotation = Quaternion.identity;

        obj.cfg = this;
        obj.InitOnMap(map).First().Subscribe(_ =>
        {
            pooler.Return(obj);

        }, ex =>
        {
        }).AddTo(map);
    }
    public void Return(ObjExplode obj)
    {
        ObjectPooler<ObjExplode> pooler = isMove ? poolerMove : poolerStatic;
        if (pooler != null)
        {
            pooler.Return(obj);
        }
    }
}
