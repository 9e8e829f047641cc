/*
 * Binds boss health to a canvas that is visible only while health is above zero. The text shows
 * health clamped to 0..max over max, both rounded, and the bar tweens to the clamped fraction.
 */
using DG.Tweening;
using System;
using TLib.Unit;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class BossHpUI : MonoBehaviour
{
    public FloatValue bossHP;
    public FloatValue bossMaxHP;

    public GameObject hpCanvas;
    public Image hpBar;
    public TextMeshProUGUI hpText;

    public void Start()
    {
        bossHP.prop.Select((n) => n > 0)
            .Subscribe(b =>
            {
                hpCanvas.gameObject.SetActive(b);
            }).AddTo(this);
        bossHP.prop.CombineLatest(bossMaxHP.prop, (h, max) =>
        string.Format("{0}/{1}", Mathf.RoundToInt(Mathf.Clamp(h, 0, max)),
        Mathf.RoundToInt(max))).Subscribe(s =>
        {
            hpText.text = s;
        }).AddTo(this);

        // Maxima of zero or less are filtered out so the division cannot divide by zero; h=150
        // with max=100 clamps to a full bar of 1.
        bossHP.prop.CombineLatest(bossMaxHP.prop.Where(x => x > 0),
        (h, max) => Mathf.Clamp(h, 0, max) / max)
        .Subscribe(x => {
            OnHPChange(x);
        }
        ).AddTo(this);


    }


    private void OnHPChange(float x)
    {
        // DOTween animates fillAmount to x over 0.1 s.
        hpBar.DOFillAmount(x , 0.1f);
    }
}
