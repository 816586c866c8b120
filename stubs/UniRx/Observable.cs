// Stand-in for UniRx's Observable: the frame-loop sources (EveryUpdate, EveryEndOfFrame, TimerFrame, Timer, Interval,
// FromCoroutine) and the operators the game calls. Operators and timers hand on to System.Reactive's Observable
// (namespace System.Reactive.Linq, which the game does not import), on the frame-loop schedulers.
using System;
using System.Collections;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        // SOURCES

        // A count, once a frame after the Update calls, from the next update pass on.
        public static IObservable<long> EveryUpdate() => EveryPass(false);

        // A count, once a frame at its end, from the next end of frame on.
        public static IObservable<long> EveryEndOfFrame() => EveryPass(true);

        static IObservable<long> EveryPass(bool endOfFrame) => Rx.Create<long>(observer =>
        {
            var count = 0L;
            return FrameTimer.EveryPass(() => observer.OnNext(count++), endOfFrame);
        });

        // 0 after the given number of update passes (at once for none), then the end.
        public static IObservable<long> TimerFrame(int dueTimeFrameCount) => Rx.Create<long>(observer => FrameTimer.AfterPasses(dueTimeFrameCount, () =>
        {
            observer.OnNext(0);
            observer.OnCompleted();
        }));

        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler) => Rx.Timer(dueTime, Scheduler.ToRx(scheduler));

        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler) => Rx.Interval(period, Scheduler.ToRx(scheduler));

        // The coroutine runs on the frame loop from the subscription on; it reports to the observer itself.
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
            => Rx.Create<T>(observer => FrameTimer.StartCoroutine(coroutine(observer), observer.OnError));

        // OPERATORS

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        // UniRx's First: the first value, then the end (an error if there is none); System.Reactive calls it FirstAsync.
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) => Rx.Delay(source, dueTime, Scheduler.ToRx(scheduler));

        // Each value (and the end) comes the given number of update passes later; an error comes at once.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) => Rx.Create<T>(observer =>
        {
            if (frameCount < 0)
                throw new ArgumentOutOfRangeException(nameof(frameCount));
            var pending = new System.Reactive.Disposables.CompositeDisposable();
            void Later(Action action)
            {
                var item = new System.Reactive.Disposables.SingleAssignmentDisposable();
                pending.Add(item);
                item.Disposable = FrameTimer.AfterPasses(frameCount, () =>
                {
                    pending.Remove(item);
                    action();
                });
            }
            var subscription = source.Subscribe(System.Reactive.Observer.Create<T>(
                value => Later(() => observer.OnNext(value)),
                error =>
                {
                    pending.Dispose();
                    observer.OnError(error);
                },
                () => Later(observer.OnCompleted)));
            return System.Reactive.Disposables.StableCompositeDisposable.Create(subscription, pending);
        });

        // A reactive property without the value that it pushes on subscription: only its changes.
        public static IObservable<T> SkipLatestValueOnSubscribe<T>(this IReadOnlyReactiveProperty<T> source) => Rx.Skip(source, 1);
    }
}
