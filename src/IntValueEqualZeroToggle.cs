/*
 * Activates the effect object exactly while the signal's integer value is zero, and deactivates it
 * for any other value.
 */
using UnityEngine;
using UniRx;

public class IntValueEqualZeroToggle : MonoBehaviour
{
    public IntValue signal;
    public GameObject effect;
    private void Start()
    {
        signal.prop.Select(v => v == 0)
            .Subscribe(b => 
            {
                effect.SetActive(b);
            }).AddTo(this);
    }
}
