/*
 * Animated show/hide switch: when the signal is true, DOTween scales onObj to full size and offObj
 * to zero over 0.1 s, and the reverse when it is false; unset objects are skipped.
 */
using DG.Tweening;
using Module.Utils;
using UnityEngine;
using UniRx;

public class PlayerEffectSwitch : MonoBehaviour
{
    public BoolValue signal;
    public GameObject onObj;
    public GameObject offObj;

    private void Start()
    {
        signal.prop.Subscribe(b => 
        {
            OnSwitch(b);
        }).AddTo(this);
    }

    private void OnSwitch(bool sig)
    {
        if (onObj != null)
        {
            onObj.transform.DOScale(sig ? Vector3.one : Vector3.zero, 0.1f);
        }
        if (offObj != null)
        {
            offObj.transform.DOScale(sig ? Vector3.zero : Vector3.one, 0.1f);
        }
    }
}
