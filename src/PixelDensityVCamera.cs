/*
 * Does the same pixel-per-unit snapping as the plain camera version, but sets the Cinemachine
 * virtual camera's lens size.
 */
using Cinemachine;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class PixelDensityVCamera : MonoBehaviour {
    public float targetSize = 8;
    int[] ppusList = { 16, 20, 25, 32, 40, 50, 64, 80, 100 };

    void Start() {
        ChangeOrthographicSize();
    }

    /// <summary>
    /// Height 1920 with size 8 gives 120; the nearest listed value is 100, so the lens size becomes
    /// 1920/100/2 = 9.6.
    /// </summary>
    private float ProxmitPPU(float cameraSize) {
        var screenPPU = Screen.height / (cameraSize * 2);
        return ppusList.OrderByDescending(x => Mathf.Abs(x - screenPPU)).Last();
    }

    void ChangeOrthographicSize() {
        float PPU = ProxmitPPU(targetSize);
        GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = (Screen.height / PPU / 2);
    }
}
