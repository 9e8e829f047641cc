/*
 * Whenever the signal's value arrives, onObj gets that active state and offObj the opposite; an
 * unset object is skipped, and the subscription ends with this component.
 */
using UnityEngine;
using UniRx;

public class BoolValueSwitch : MonoBehaviour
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

    private void OnSwitch(bool b)
    {
        if(onObj != null)
        {
            onObj.SetActive(b);
        }
        if(offObj != null)
        {
            offObj.SetActive(!b);
        }
    }
}
