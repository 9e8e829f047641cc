/*
 * Spawns one scrolling cover object at each initPoses point. Every 30 frames it checks whether an
 * object has scrolled left past recyclePos, then moves it back to this spawn point, so the cover
 * loops.
 */
using UniRx;
using UnityEngine;

public class CoverSpawnPt : MonoBehaviour {
    public Transform recyclePos;
    public CoverScrollObj prefab;
    public Transform[] initPoses;

    public float speedRatio = 1f;

    // Start is called before the first frame update
    private void Start() {
        // Aligns this point's local y with the prefab's, so recycled objects keep the prefab's
        // height.
        Vector3 pos = transform.localPosition;
        pos.y = prefab.transform.localPosition.y;
        transform.localPosition = pos;

        for(int i = 0;i < initPoses.Length;i++) {
            CoverScrollObj go = Instantiate(prefab, initPoses[i]);
            go.transform.localPosition = Vector3.zero;
            PutOnMap(go);
        }
    }

    public void PutOnMap(CoverScrollObj obj) {
        obj.Init(speedRatio);
        // Because the check runs every 30 frames, an object can move past recyclePos by up to 30
        // frames of travel before it jumps back.
        Observable.IntervalFrame(30).Select(t => obj.transform.position.x < recyclePos.position.x)
            .Where(t => t)
            .Subscribe(_ => OnHitRecycle(obj), (System.Exception ex) => {
            });
    }

    private void OnHitRecycle(CoverScrollObj obj) {
        obj.transform.position = transform.position;
    }
}
