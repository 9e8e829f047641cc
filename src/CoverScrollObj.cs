using UniRx;
using UnityEngine;

public class CoverScrollObj : PoolableBase {
    private float speedRatio = 1f;
    private float speed = 1f;

    public void Init(float aspeedRatio) {
        speedRatio = aspeedRatio;
        // The base speed is scaled by the ratio, so a ratio of 0.5 moves at half the camera speed
        // for parallax.
        speed = CoverManager.Instance.camSpeed.Value * speedRatio;
    }

    public override void OnBeforeRent() {
        // Each rent adds one subscription tied to this object's life.
        CoverManager.Instance.camSpeed.Subscribe((s) => { OnCamSpeedChange(s); }).AddTo(this);
    }

    public override void OnBeforeReturn() {
    }

    private void OnCamSpeedChange(float s) {
        speed = CoverManager.Instance.camSpeed.Value * speedRatio;
    }

    // Update is called once per frame
    private void Update() {
        // Moves left every frame at the scaled camera speed.
        transform.Translate(-Vector3.right * speed * Time.deltaTime);
    }
}
