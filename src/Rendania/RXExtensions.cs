/*
 * Overloads that drop arguments callers don't need: they push Unit without naming it, subscribe or
 * filter with parameterless lambdas, delay by seconds on the main thread, and let events through
 * only while a GameObject is active.
 */
using System;
using UniRx;
using UnityEngine;

namespace Rendania
{
    /// Calls on UniRx streams that UniRx itself lacks.
    public static class RXExtensions
    {
        public static void OnNext(this IObserver<Unit> observer) => observer.OnNext(Unit.Default);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action onNext) => source.Subscribe(_ => onNext());

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<bool> predicate) => source.Where(_ => predicate());

        /// <summary>
        /// When ignoreTimeScale is true, the scheduler that ignores Time.timeScale is used, so the
        /// delay still elapses while the time scale is zero.
        /// </summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, float seconds, bool ignoreTimeScale)
            => source.Delay(TimeSpan.FromSeconds(seconds), ignoreTimeScale ? Scheduler.MainThreadIgnoreTimeScale : Scheduler.MainThread);

        /// Lets through only what comes while the object is active in the hierarchy.
        public static IObservable<T> WhenActive<T>(this IObservable<T> source, GameObject gameObject)
            => source.Where(_ => gameObject.activeInHierarchy);

        /// <summary>
        /// Checks the component's GameObject, reading activeInHierarchy on every event instead of
        /// once at subscription.
        /// </summary>
        public static IObservable<T> WhenActive<T>(this IObservable<T> source, Component component)
            => source.WhenActive(component.gameObject);
    }
}
