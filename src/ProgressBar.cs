/*
 * Animates an image's fill toward each new value of a float property over 0.1 s. The subscription
 * ends for good at the first negative value.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image foregroundImage;

    public void Init(ReactiveProperty<float> floatProp)
    {
        floatProp.TakeWhile(x => x >= 0)
            .Subscribe(x =>
            {
                OnValueChange(x);
            }).AddTo(this);
    }

    private void OnValueChange(float prop)
    {
        foregroundImage.DOFillAmount(prop, 0.1f);
    }
}
