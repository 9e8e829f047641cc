/*
 * Sets the camera's orthographic size at Start, in the editor too, so pixels per unit equals the
 * listed value nearest to what targetSize would give.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class PixelDensityCamera : MonoBehaviour {
    public float targetSize = 8;
    int[] ppusList = { 16, 20, 25, 32, 40, 50, 64, 80, 100 };

    void Start() {
        ChangeOrthographicSize();
    }

    /// <summary>
    /// Sorting by distance in descending order puts the nearest value last. Height 1080 with size 8
    /// gives 67.5, the nearest is 64, and the size becomes 1080/64/2 = 8.4375.
    /// </summary>
    private float ProxmitPPU(float cameraSize) {
        var screenPPU = Screen.height / (cameraSize * 2);
        return ppusList.OrderByDescending(x => Mathf.Abs(x - screenPPU)).Last();
    }

    void ChangeOrthographicSize() {
        float PPU = ProxmitPPU(targetSize);
        GetComponent<Camera>().orthographicSize = (Screen.height / PPU / 2);
    }
}
