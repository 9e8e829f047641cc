/*
 * Keeps exactly one of two virtual cameras active: the shake camera while the shake counter is
 * above zero, the main camera otherwise.
 */
using Cinemachine;
using UnityEngine;
using UniRx;
public class VCamSwitch : MonoBehaviour
{
    public static VCamSwitch Instance;
    public CinemachineVirtualCamera mainVcam;
    public CinemachineVirtualCamera ShakeVcam;
    public IntValue shakeSignal;

    void Awake() {
        Instance = this;
        // Resetting to zero starts the main camera active.
        shakeSignal.prop.Value = 0;
        // DistinctUntilChanged switches only when the counter crosses between zero and positive,
        // so going from 1 to 2 does nothing.
        shakeSignal.prop.Select(j=>j>0).DistinctUntilChanged().Subscribe(t => {
            SwitchShakeCam(t);
        }).AddTo(this);
    }

    public void BindPlayer(Transform target){
        mainVcam.Follow = target;
        ShakeVcam.Follow = target;
    }

    public void SwitchShakeCam(bool t){
        mainVcam.gameObject.SetActive(!t);
        ShakeVcam.gameObject.SetActive(t);
    }
}
