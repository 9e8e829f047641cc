/*
 * Activates only the object whose index equals the signal's integer; the clamp to -1..Length maps
 * any out-of-range value, such as -5 or 99, to -1 or Length, so every object is inactive.
 */
using UnityEngine;
using UniRx;

public class WeaponFireJoystickSwitch : MonoBehaviour
{
    public IntValue signal;
    public GameObject[] objs;
    private void Start()
    {
        signal.prop.Subscribe(t => 
        {
            OnSwitch(t);
        }).AddTo(this);
    }

    private void OnSwitch(int type)
    {
        int t = Mathf.Clamp(type, -1, objs.Length);
        for (int i = 0; i < objs.Length; ++i)
        {
            objs[i].SetActive(t == i);
        }
    }
}
