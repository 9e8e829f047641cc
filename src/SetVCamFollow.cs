/*
 * On Awake, makes this virtual camera follow the MainPlayer singleton.
 */
using Cinemachine;
using UnityEngine;

public class SetVCamFollow : MonoBehaviour {
    private void Awake() {
        GetComponent<CinemachineVirtualCamera>().Follow = MainPlayer.Instance.transform;
    }
}
