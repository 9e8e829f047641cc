/*
 * Copies the signal's boolean onto the effect object's active state for as long as this component
 * lives.
 */
using UnityEngine;
using UniRx;

public class PlayerEffectToggle : MonoBehaviour
{
    public BoolValue signal;
    public GameObject effect;

    private void Start()
    {
        signal.prop.Subscribe(b => 
        {
            effect.SetActive(b);
        }).AddTo(this);
    }
}
