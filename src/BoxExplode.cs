/*
 * Gives a box hit points that attacks reduce. Ordinary hits that leave hp above zero shake the box
 * briefly, while knife hits only subtract. When hp reaches zero, the box moves the shared 2D
 * exploder to its centroid, explodes it and plays the explosion sound. It may also place a random
 * prize item at the box's item point on the current map. Hp resets to initHp each time the
 * component is enabled.
 */
using DG.Tweening;
using Exploder2D;
using Exploder2D.Utils;
using UnityEngine;

[RequireComponent(typeof(Box))]
public class BoxExplode : MonoBehaviour, IAttackable
{
    Exploder2DObject exploder;
    public float hp = 2;
    public float initHp = 2;
    public BoxCfg explodePrize;

    bool isShaking = false;
    private void Awake()
    {
        exploder = Exploder2DSingleton.Exploder2DInstance;
        // The exploder library looks for this tag on objects it may break apart.
        gameObject.tag = "Exploder2D";
    }

    private void OnEnable()
    {
        hp = initHp;
    }

    public void OnAttacked(float attack, PlayerItem playerItem)
    {
        hp -= attack;
        if (hp <= 0)
        {
            Explode();
        }
        else if (!isShaking)
        {
            // The flag stops a second shake tween from starting while one is still running, and
            // the completion callback clears it.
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
        Exploder2DUtils.SetActive(exploder.gameObject,true);
        exploder.transform.position = Exploder2DUtils.GetCentroid(this.gameObject);
        exploder.Radius = 1f;
        exploder.Explode(OnExplosion);
        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayExplode();
        }
        if (explodePrize != null)
        {
            ItemCfgWeight itemCfgWeight = explodePrize.GetRandomItem();
            if (itemCfgWeight.cfg != null && GameManager.Instance != null && GameManager.Instance.mapDispatch != null)
            {
                // Placement uses the local player's current prop value and the chosen entry's item
                // count.
                itemCfgWeight.cfg.PutItem(this.GetComponent<Box>().ItemPlacePt.position, explodePrize.localPlayer.prop.Value, itemCfgWeight.itemNum, GameManager.Instance.mapDispatch.current);
            }
        }
    }


    void OnExplosion(float time, Exploder2DObject.ExplosionState state)
    {
        if (state == Exploder2DObject.ExplosionState.ExplosionFinished)
        {
            
        }
    }

    void OnCracked()
    {
    }
}
