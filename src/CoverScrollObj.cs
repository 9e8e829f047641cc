using UniRx;
using UnityEngine;

public class CoverScrollObj : PoolableBase {
    private float speedRatio = 1f;
    private float speed = 1f;
    private CompositeDisposable disposables = new CompositeDisposable();

    public void Init(float aspeedRatio) {
        speedRatio = aspeedRatio;
        // The base speed is scaled by the ratio, so a ratio of 0.5 moves at half the camera speed
        // for parallax.
        speed = CoverManager.Instance.camSpeed.Value * speedRatio;
    }

    public override void OnBeforeRent() {
        // Each rent adds one subscription, which ends when the object is returned or destroyed.
        CoverManager.Instance.camSpeed.Subscribe((s) => { OnCamSpeedChange(s); }).AddTo(disposables).AddTo(this);
    }

    public override void OnBeforeReturn() {
        disposables.Clear();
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
