// Stand-in for UniRx's UnityEngine.UI extensions: Button.OnClickAsObservable and Slider.OnValueChangedAsObservable
// (emits the current value on subscribe, then each change). Listeners are removed on dispose.
// Does not offer the other UI component extensions.
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Rx.Create<Unit>(o =>
            {
                UnityAction handler = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(handler);
                return System.Reactive.Disposables.Disposable.Create(() => button.onClick.RemoveListener(handler));
            });
        }

        public static IObservable<float> OnValueChangedAsObservable(this Slider slider)
        {
            return Rx.Create<float>(o =>
            {
                o.OnNext(slider.value);
                UnityAction<float> handler = v => o.OnNext(v);
                slider.onValueChanged.AddListener(handler);
                return System.Reactive.Disposables.Disposable.Create(() => slider.onValueChanged.RemoveListener(handler));
            });
        }
    }
}
