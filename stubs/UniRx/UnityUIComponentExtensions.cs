// Stand-in for UniRx's UnityUIComponentExtensions: a Button's clicks, a Toggle's or Slider's values (the current one
// first, then each change) as observables.
using System;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => button.onClick.AsObservable();

        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) => Rx.Create<bool>(observer =>
        {
            observer.OnNext(toggle.isOn);
            return toggle.onValueChanged.AsObservable().Subscribe(observer);
        });

        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) => Rx.Create<float>(observer =>
        {
            observer.OnNext(slider.value);
            return slider.onValueChanged.AsObservable().Subscribe(observer);
        });
    }
}
