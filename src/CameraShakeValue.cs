/*
 * Starts a camera shake by copying the template noise into the runtime noise, scaled by the
 * direction, and holding a shake counter above zero for shakeTime.
 */
using System;
using Cinemachine;
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "CameraShakeValue", menuName = "Data/CameraShakeValue", order = 0)]
public class CameraShakeValue : ScriptableObject {
    public NoiseSettings RunTimeNoise;
    public NoiseSettings noiseSettings;
    public IntValue shakeSignal;
    public float shakeTime = 0.2f;

    public void Shake(Vector3 dir) {
        // Overlapping shakes stack, so the counter stays above zero until the last timer ends.
        shakeSignal.prop.Value += 1; //摇晃+1
        Observable.Timer(TimeSpan.FromSeconds(shakeTime)).Subscribe(_ => shakeSignal.prop.Value -= 1); //摇晃结束-1
        // Amplitude scales with the absolute direction component; with dir (0.5, -1), X gets half
        // the template amplitude and Y the full amplitude.
        RunTimeNoise.PositionNoise[0].X.Amplitude = noiseSettings.PositionNoise[0].X.Amplitude * Mathf.Abs(dir.x);
        RunTimeNoise.PositionNoise[0].X.Frequency = noiseSettings.PositionNoise[0].X.Frequency;
        RunTimeNoise.PositionNoise[0].Y.Amplitude = noiseSettings.PositionNoise[0].Y.Amplitude * Mathf.Abs(dir.y);
        RunTimeNoise.PositionNoise[0].Y.Frequency = noiseSettings.PositionNoise[0].Y.Frequency;
    }
}
