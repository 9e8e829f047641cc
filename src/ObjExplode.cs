/*
 * A pooled destructible map object whose hp, sprite and collider come from its ObjExplodeCfg. Init
 * must run after cfg is set. InitOnMap also returns a stream that fires on a Restart or PreLoading
 * game state, so the placer can return the object to its pool. Hits subtract hp and shake the
 * object, knife hits only subtract, and reaching zero explodes it through the shared 2D exploder,
 * plays a sound and may drop a random item. When the explosion finishes, an initialized object
 * hands itself back to its config's pool.
 */
using UnityEngine;
using Exploder2D;
using Exploder2D.Utils;
using DG.Tweening;
using UniRx;
using System;

public class ObjExplode : MonoBehaviour, IAttackable
{
    public SpriteRenderer spRenderer;
    public ObjExplodeCfg cfg;


    Exploder2DObject exploder;
    bool isInit;
    public float hp = 2;
    bool isShaking = false;
    private void Awake()
    {
        exploder = Exploder2DSingleton.Exploder2DInstance;
        gameObject.tag = "Exploder2D";
        isInit = false;
    }
    public void Init()
    {
        hp = cfg.hp;
        var sp = cfg.GetSprite();
        if (sp != null && spRenderer != null)
        {
            spRenderer.sprite = sp;
            var collider = GetComponent<BoxCollider2D>();
            // The collider is fitted to the sprite bounds, with the height scaled to 80 percent
            // and the centre lowered by 0.2 units.
            collider.offset = sp.bounds.center + Vector3.down * 0.2f;
            collider.size = new Vector2(sp.bounds.size.x, sp.bounds.size.y * 0.8f);
        }
        // Marks the object as set up; OnExplosion returns it to the pool only when this is true.
        isInit = true;
    }
    public IObservable<Unit> InitOnMap(MapManager map)
    {
        Init();
        return MessageBroker
            .Default
            .Receive<GameState>()
            .Where(s => s == GameState.Restart || s == GameState.PreLoading)
            .Select(_ => Unit.Default);
    }


    public void OnAttacked(float attack, PlayerItem playerItem)
    {
        hp -= attack;
        if(hp <= 0)
        {
            Explode();
        }
        else if(!isShaking)
        {
            // Prevents a second shake tween from starting while one is still running.
            isShaking = true;
            transform.DOShakePosition(0.2f, 0.1f).OnComplete(() =>
            {
                isShaking = false;
            });

        }
    }

    public void OnAttackedByKnife(float attack, PlayerItem playerItem)
    {
        hp -= attack;
        if (hp <= 0)
        {
            Explode();
        }
    }

    public void Explode()
    {
        if (exploder == null)
        {
            exploder = Exploder2DSingleton.Exploder2DInstance;
        }
        Exploder2DUtils.SetActive(exploder.gameObject, true);
        exploder.transform.position = Exploder2DUtils.GetCentroid(this.gameObject);
        exploder.Radius = 1f;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayExplode();
        }
        exploder.Explode(OnExplosion);
        if (cfg != null && cfg.boxcfg != null)
        {
            ItemCfgWeight itemCfgWeight = cfg.boxcfg.GetRandomItem();
            if(itemCfgWeight.cfg != null && GameManager.Instance != null && GameManager.Instance.mapDispatch != null)
            {
                itemCfgWeight.cfg.PutItem(transform.position, cfg.boxcfg.localPlayer.prop.Value, itemCfgWeight.itemNum, GameManager.Instance.mapDispatch.current);
            }
        }
    }


    void OnExplosion(float time, Exploder2DObject.ExplosionState state)
    {
        if (state == Exploder2DObject.ExplosionState.ExplosionFinished)
        {
            if (cfg != null && isInit)
                cfg.Return(this);
        }
    }

    void OnCracked()
    {
    }
}
