/*
 * Exposes UniRx observable factories to the rest of the game and sends unobserved UniTask
 * exceptions to the game log. The handler is attached in the constructor and detached in
 * OnDestroy. UniTask's own logging of such exceptions defaults to warning level.
 * FocusOnAsyncExceptions raises it to exception level until ReleaseOnAsyncExceptions lowers it
 * again.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Rendania.Services
{
    public class RXService : Service, IRXService
    {
        public RXService()
        {
            UniTaskScheduler.UnobservedExceptionWriteLogType = LogType.Warning;
            UniTaskScheduler.UnobservedTaskException += LogException;
        }

        public override void OnDestroy()
        {
            UniTaskScheduler.UnobservedTaskException -= LogException;
        }

        public IObservable<long> EveryUpdate() => Observable.EveryUpdate();

        public IObservable<long> EveryEndOfFrame() => Observable.EveryEndOfFrame();

        public IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
            => Observable.FromCoroutine(coroutine);

        public IObservable<long> TimerFrame(int frames)
            => Observable.TimerFrame(frames);

        /// <summary>
        /// With ignoreTimeScale the main-thread scheduler runs on unscaled time, so pausing via
        /// time scale does not delay the timer.
        /// </summary>
        public IObservable<long> Timer(float seconds, bool ignoreTimeScale = false)
            => Observable.Timer(TimeSpan.FromSeconds(seconds), ignoreTimeScale ? Scheduler.MainThreadIgnoreTimeScale : Scheduler.MainThread);

        public IObservable<long> Interval(float seconds, bool ignoreTimeScale = false)
            => Observable.Interval(TimeSpan.FromSeconds(seconds), ignoreTimeScale ? Scheduler.MainThreadIgnoreTimeScale : Scheduler.MainThread);

        private void LogException(Exception exception)
        {
            // When the exception wraps another, the inner one is logged so the report shows the
            // underlying cause.
            if (exception.InnerException != null)
                LogEx(exception.InnerException);
            else
                LogEx(exception);
        }

        private void LogEx(Exception e)
        {
            // GameStoppedException is dropped without logging.
            if (e is GameStoppedException)
                return;
            Log.Exception(e);
        }

        public void FocusOnAsyncExceptions() => UniTaskScheduler.UnobservedExceptionWriteLogType = LogType.Exception;
        public void ReleaseOnAsyncExceptions() => UniTaskScheduler.UnobservedExceptionWriteLogType = LogType.Warning;
    }
}
