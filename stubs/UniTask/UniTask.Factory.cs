// Stand-in for Cysharp's UniTask factory methods: the waits run on the engine's frame loop (FrameLoop.Updating for
// Update and the timings before it, LateUpdating and EndOfFrame for the later ones), measured on the engine's clock.
// As in Unity, where UniTask's runner comes before the scripts' Update, a wait is first checked at the frame after the
// one it starts in; a cancellation is noticed at that check and ends the wait with an OperationCanceledException.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        public static readonly UniTask CompletedTask = default;

        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(Task.FromResult(value));

        // Continues at the next frame.
        public static UniTask Yield() => Yield(PlayerLoopTiming.Update, CancellationToken.None);

        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken)
            => Until(() => true, timing, cancellationToken);

        // Continues when the given number of frames have passed (the next frame for 0).
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (delayFrameCount < 0)
                throw new ArgumentOutOfRangeException(nameof(delayFrameCount), "Delay does not allow minus delayFrameCount. delayFrameCount:" + delayFrameCount);
            var end = Time.frameCount + Math.Max(delayFrameCount, 1);
            return Until(() => Time.frameCount >= end, delayTiming, cancellationToken);
        }

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
            => Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);

        // Continues when the game clock (or the unscaled clock) has advanced by the delay.
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (delayTimeSpan < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(delayTimeSpan), "Delay does not allow minus delayTimeSpan. delayTimeSpan:" + delayTimeSpan);
            Func<double> clock = ignoreTimeScale ? () => Time.unscaledTime : () => Time.time;
            var start = clock();
            var seconds = delayTimeSpan.TotalSeconds;
            return Until(() => clock() - start >= seconds, delayTiming, cancellationToken);
        }

        // Checks the predicate once a frame, from the next frame on.
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (predicate == null)
                throw new ArgumentNullException(nameof(predicate));
            return Until(predicate, timing, cancellationToken);
        }

        static UniTask Until(Func<bool> done, PlayerLoopTiming timing, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return new UniTask(Task.FromCanceled(cancellationToken));
            var source = new TaskCompletionSource<bool>();
            var startFrame = Time.frameCount;
            var finished = false;

            void Finish()
            {
                finished = true;
                Unhook(timing, Check);
            }

            void Check()
            {
                if (finished || Time.frameCount <= startFrame)
                    return;
                if (cancellationToken.IsCancellationRequested)
                {
                    Finish();
                    source.TrySetCanceled(cancellationToken);
                    return;
                }
                bool ready;
                try
                {
                    ready = done();
                }
                catch (Exception e)
                {
                    Finish();
                    source.TrySetException(e);
                    return;
                }
                if (!ready)
                    return;
                Finish();
                source.TrySetResult(true);
            }

            Hook(timing, Check);
            return new UniTask(source.Task);
        }

        /// <summary>
        /// Unlike UniTask, which runs each timing at its own point of Unity's player loop, this
        /// stub folds all the timings into three passes: the Update pass, LateUpdating and
        /// EndOfFrame.
        /// </summary>
        static void Hook(PlayerLoopTiming timing, Action check)
        {
            if (timing <= PlayerLoopTiming.LastUpdate || timing >= PlayerLoopTiming.TimeUpdate) FrameLoop.Updating += check;
            else if (timing <= PlayerLoopTiming.LastPreLateUpdate) FrameLoop.LateUpdating += check;
            else FrameLoop.EndOfFrame += check;
        }

        static void Unhook(PlayerLoopTiming timing, Action check)
        {
            if (timing <= PlayerLoopTiming.LastUpdate || timing >= PlayerLoopTiming.TimeUpdate) FrameLoop.Updating -= check;
            else if (timing <= PlayerLoopTiming.LastPreLateUpdate) FrameLoop.LateUpdating -= check;
            else FrameLoop.EndOfFrame -= check;
        }
    }
}
