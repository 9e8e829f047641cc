/*
 * Activates the effect object while the signal's float value is zero or below, and deactivates it
 * otherwise.
 */
using UnityEngine;
using UniRx;

public class FloatValueLessThanZeroToggle : MonoBehaviour
{
    public FloatValue signal;
    public GameObject effect;
    private void Start()
    {
        signal.prop.Select(v => v <= 0)
            .Subscribe(b => 
            {
                effect.SetActive(b);
            }).AddTo(this);
    }
}
