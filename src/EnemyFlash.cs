/*
 * Briefly brightens a sprite when it is hit. With a _2dxFX_ColorChange component it raises that
 * component's brightness to 2. Otherwise it writes hitflashAmout to the _FlashAmount shader
 * property through a MaterialPropertyBlock. Either way the original look is restored after
 * hitflashFrame frames (2).
 */
using UniRx;
using UnityEngine;

public class EnemyFlash : MonoBehaviour
{
    public float hitflashAmout = 1;
    int hitflashFrame = 2;
    
    SpriteRenderer spr;
    MaterialPropertyBlock mpb;
    int flashAmountId;

    _2dxFX_ColorChange colorChange;
    float originBright;

    void Awake() {
        this.spr = GetComponent<SpriteRenderer>();
        this.mpb = new MaterialPropertyBlock();
        flashAmountId = Shader.PropertyToID("_FlashAmount");
        this.colorChange = this.GetComponent<_2dxFX_ColorChange>();
        if(this.colorChange != null)
            originBright = this.colorChange._ValueBrightness;
    }
    
    public void HitFlash()
    {
        if (this.colorChange != null) {
            this.colorChange._ValueBrightness = 2;
            Observable.TimerFrame(hitflashFrame)
                .Subscribe(_ => this.colorChange._ValueBrightness = originBright).AddTo(this);
        } else {
            // Reading the block first keeps the renderer's other overrides, and using a property
            // block avoids creating a material instance.
            spr.GetPropertyBlock(mpb);
            mpb.SetFloat(flashAmountId, hitflashAmout);
            spr.SetPropertyBlock(mpb);
            Observable.TimerFrame(hitflashFrame)
                .Subscribe(_ => {
                    // Only the flash amount is reset, back to 0. The cached block keeps any other
                    // values it held.
                    mpb.SetFloat(flashAmountId, 0);
                    spr.SetPropertyBlock(mpb);
                }).AddTo(this);
        }
    }
}
