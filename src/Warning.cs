/*
 * Drives a material's _FlashAmount property and colour. Flash swings the amount between 0 and 0.4
 * every 0.2 s for roughly the given time. HitFlash sets it to hitflashAmout for hitflashFrame
 * frames, and FlashAndFade also fades alpha toward 0.2. Awake, OnDisable and FlashComplete reset
 * the amount to 0 and the colour to white.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class Warning : MonoBehaviour
{
    public Material material;
    int flashAmountId;
    public float hitflashAmout = 1;
    public int hitflashFrame = 3;

    void Awake() {

        flashAmountId = Shader.PropertyToID("_FlashAmount");
        // The material is reset at Awake and OnDisable so a flash or fade left unfinished does not
        // carry over.
        this.material.SetFloat(flashAmountId, 0);
        this.material.color = Color.white;
    }

    void OnDisable() {
        this.material.SetFloat(flashAmountId, 0);
        this.material.color = Color.white;
    }

    public void Flash(float time) {
        this.material.SetFloat(flashAmountId, 0f);
        this.material.DOFloat(0.4f, "_FlashAmount", 0.2f).
            SetLoops(Mathf.CeilToInt(time/0.2f), LoopType.Yoyo).OnComplete(()=> this.FlashComplete());
    }

    public void HitFlash()
    {
        this.material.SetFloat(flashAmountId, hitflashAmout);
        Observable.TimerFrame(hitflashFrame)
            .Subscribe(_ => {
                this.material.SetFloat("_FlashAmount", 0);
            });
    }

    public void FlashAndFade(float time) {
        this.Flash(time);
        // The fade runs alongside the flash loops, and FlashComplete sets the colour back to
        // opaque white when the loops end.
        this.material.DOFade(0.2f, time);
    }

    void FlashComplete()
    {
        this.material.SetFloat(flashAmountId, 0f);
        this.material.color = Color.white;
    }
}
