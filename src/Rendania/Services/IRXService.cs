/*
 * Provides reactive timing sources as observables of long ticks, plus a paired focus and release
 * call for async exception handling.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Rendania.Services
{
    public interface IRXService : IService
    {
        IObservable<long> EveryUpdate();
        IObservable<long> EveryEndOfFrame();
        IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine);
        IObservable<long> TimerFrame(int frames);
        /// <summary>
        /// Timer and Interval take seconds as a float with an optional time scale bypass, unlike
        /// the frame-counted TimerFrame.
        /// </summary>
        IObservable<long> Timer(float seconds, bool ignoreTimeScale = false);
        IObservable<long> Interval(float seconds, bool ignoreTimeScale = false);

        void FocusOnAsyncExceptions();
        void ReleaseOnAsyncExceptions();
    }
}
