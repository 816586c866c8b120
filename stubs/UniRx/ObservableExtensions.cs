// Stand-in for UniRx's ObservableExtensions.Subscribe, handing on to System.Reactive's observer. System.Reactive is
// referenced by the stubs only (its compile assets do not flow to the game), so the game's calls bind here.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
            => source.Subscribe(System.Reactive.Observer.Create(onNext));
    }
}
