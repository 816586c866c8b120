// Stand-in for UniRx's IScheduler and Scheduler.MainThread / MainThreadIgnoreTimeScale: schedulers on the engine's
// frame loop, measuring the game clock (Time.time) or the unscaled one (Time.unscaledTime). They are also
// System.Reactive schedulers, so that System.Reactive's operators (Timer, Interval, Delay) run on them.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Two frame-loop schedulers that are also System.Reactive schedulers. A one-shot timer is
    /// polled by FrameTimer.EveryPass and fires no earlier than the next frame, once the game or
    /// unscaled clock, counted in whole ticks, has advanced by the due time; it then disposes
    /// itself. The state overloads and the DateTimeOffset due time all come down to that timer.
    /// IScheduler here is an empty marker, unlike UniRx's, which declares Now and Schedule.
    /// </summary>
    public interface IScheduler { }

    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new MainThreadScheduler(false);
        public static readonly IScheduler MainThreadIgnoreTimeScale = new MainThreadScheduler(true);

        internal static System.Reactive.Concurrency.IScheduler ToRx(IScheduler scheduler)
            => scheduler as System.Reactive.Concurrency.IScheduler
               ?? throw new ArgumentException("Only Scheduler.MainThread and Scheduler.MainThreadIgnoreTimeScale are supported", nameof(scheduler));

        sealed class MainThreadScheduler : IScheduler, System.Reactive.Concurrency.IScheduler, ISchedulerPeriodic, IStopwatchProvider, IServiceProvider
        {
            static readonly DateTimeOffset origin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
            readonly bool ignoreTimeScale;

            public MainThreadScheduler(bool ignoreTimeScale) => this.ignoreTimeScale = ignoreTimeScale;

            // The clock in ticks: exact arithmetic, so that what is due and what has elapsed agree.
            long Ticks => (long)Math.Round((double)(ignoreTimeScale ? Time.unscaledTime : Time.time) * TimeSpan.TicksPerSecond);

            public DateTimeOffset Now => origin.AddTicks(Ticks);

            // Like UniRx's coroutine: checked once a frame, from the next frame on.
            public IDisposable Schedule(TimeSpan dueTime, Action action)
            {
                var start = Ticks;
                var frame = Time.frameCount;
                IDisposable subscription = null;
                subscription = FrameTimer.EveryPass(() =>
                {
                    if (Time.frameCount <= frame || Ticks - start < dueTime.Ticks) return;
                    subscription.Dispose();
                    action();
                });
                return subscription;
            }

            public IDisposable Schedule<TState>(TState state, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
                => Schedule(state, TimeSpan.Zero, action);

            public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
            {
                var work = new SingleAssignmentDisposable();
                var timer = Schedule(dueTime, () =>
                {
                    if (!work.IsDisposed)
                        work.Disposable = action(this, state);
                });
                return StableCompositeDisposable.Create(timer, work);
            }

            public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
                => Schedule(state, dueTime - Now, action);

            // Like UniRx's WaitForSeconds loop: each period is counted from the frame of the last run.
            public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
            {
                var start = Ticks;
                var frame = Time.frameCount;
                return FrameTimer.EveryPass(() =>
                {
                    if (Time.frameCount <= frame || Ticks - start < period.Ticks) return;
                    start = Ticks;
                    frame = Time.frameCount;
                    state = action(state);
                });
            }

            public IStopwatch StartStopwatch() => new Stopwatch(this);

            public object GetService(Type serviceType)
                => serviceType == typeof(ISchedulerPeriodic) || serviceType == typeof(IStopwatchProvider) ? this : null;

            sealed class Stopwatch : IStopwatch
            {
                readonly MainThreadScheduler clock;
                readonly long start;

                public Stopwatch(MainThreadScheduler clock)
                {
                    this.clock = clock;
                    start = clock.Ticks;
                }

                public TimeSpan Elapsed => TimeSpan.FromTicks(clock.Ticks - start);
            }
        }
    }
}
