/*
 * SetNoise swaps the Perlin noise profile on vcam to fire; vcam needs a
 * CinemachineBasicMultiChannelPerlin component.
 */
using Cinemachine;
using UnityEngine;

public class VirtualCamraNoise : MonoBehaviour {
    public CinemachineVirtualCamera vcam;
    public NoiseSettings fire;

    public void SetNoise() {
        var noise = vcam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        noise.m_NoiseProfile = fire;
    }
}
