/*
 * Follows a target with an orthographic camera snapped to a pixel grid. Start picks the
 * pixels-per-unit from the fixed list that is nearest to the screen height divided by twice
 * InitCameraSize, and sizes the camera from that value. FixedUpdate damps toward the target's x
 * and y, then rounds the position to whole pixels.
 */
using Module.Logger;
using Module.Utils;
using System.Linq;
using UnityEngine;

public class BasicCameraFollow : MonoBehaviour
{
    public GameObject followTarget;
    public float moveSpeed;
    public float InitCameraSize = 8;
    public float ppu = 32;

    private Vector3 targetPos = Vector3.zero;
    private Vector3 tempPos = Vector3.zero;
    private Vector3 intPos = Vector3Int.zero;

    private int[] ppusList = new int[]{16,20,25,32,40,50,64,80,100 };

    private Vector3 vel;

    void Start()
    {
        ppu = ProxmitPPU(InitCameraSize);
        GetComponent<Camera>().orthographicSize = Screen.height / ppu / 2.0f;
        targetPos.z = transform.position.z;
        intPos.z = Mathf.RoundToInt(targetPos.z * ppu);
    }


    private float ProxmitPPU(float cameraSize)
    {
        float screenPPU = Screen.height / (cameraSize * 2);
        // The last item after sorting by descending distance is the nearest; for a screen 1080
        // high and size 8, 1080/16 = 67.5, so 64 wins and the orthographic size becomes 1080/64/2
        // = 8.4375.
        return ppusList.OrderByDescending(x => Mathf.Abs(x - screenPPU)).Last();
    }

    void FixedUpdate()
    {
        
        targetPos.x = followTarget.transform.position.x;
        targetPos.y = followTarget.transform.position.y;
        tempPos = Vector3.SmoothDamp(transform.position, targetPos, ref vel, 0.45f);
        intPos.x = Mathf.RoundToInt(tempPos.x * ppu);
        intPos.y = Mathf.RoundToInt(tempPos.y * ppu);
        transform.position = intPos / ppu;
    }
}
