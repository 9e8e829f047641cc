/*
 * Lose-screen buttons: restart clicks pass at most once per two seconds.
 */
using System;
using TLib.Unit;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class EndNote : MonoBehaviour
{
    public Button Restart;
    public AdsButtonObservable ReliveBtn;

    public IObservable<Unit> OnRestartClick()
    {
        return Restart.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(2));
    }
}
