// Stand-in for what UniRx's MainThreadDispatcher does for time- and frame-based work: it runs on the engine's frame loop
// (after the Update calls of each frame), so everything happens on the main thread in frame order.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    internal static class FrameTimer
    {
        // Runs the action at the next update pass, and at every one after it, until disposed.
        public static IDisposable EveryPass(Action action, bool endOfFrame = false)
        {
            var stopped = false;
            void Tick()
            {
                if (!stopped) action();
            }
            if (endOfFrame) FrameLoop.EndOfFrame += Tick;
            else FrameLoop.Updating += Tick;
            return System.Reactive.Disposables.Disposable.Create(() =>
            {
                stopped = true;
                if (endOfFrame) FrameLoop.EndOfFrame -= Tick;
                else FrameLoop.Updating -= Tick;
            });
        }

        // Runs the action once, after the given number of update passes (at once for none).
        public static IDisposable AfterPasses(int passes, Action action)
        {
            if (passes <= 0)
            {
                action();
                return System.Reactive.Disposables.Disposable.Empty;
            }
            var count = 0;
            IDisposable subscription = null;
            subscription = EveryPass(() =>
            {
                if (++count < passes) return;
                subscription.Dispose();
                action();
            });
            return subscription;
        }

        // Runs a Unity coroutine: a step now, then one a frame; a nested IEnumerator runs inside it, an AsyncOperation
        // is waited for, anything else waits a frame.
        public static IDisposable StartCoroutine(IEnumerator routine, Action<Exception> onError)
        {
            var stack = new System.Collections.Generic.Stack<IEnumerator>();
            stack.Push(routine);
            AsyncOperation waiting = null;
            IDisposable subscription = null;
            var finished = false;

            void Step()
            {
                if (finished || waiting != null && !waiting.isDone)
                    return;
                waiting = null;
                try
                {
                    while (stack.Count > 0)
                    {
                        var top = stack.Peek();
                        if (!top.MoveNext())
                        {
                            stack.Pop();
                            continue;
                        }
                        if (top.Current is IEnumerator nested)
                        {
                            stack.Push(nested);
                            continue;
                        }
                        waiting = top.Current as AsyncOperation;
                        return;
                    }
                }
                catch (Exception e)
                {
                    finished = true;
                    subscription?.Dispose();
                    onError(e);
                    return;
                }
                finished = true;
                subscription?.Dispose();
            }

            Step();
            if (finished)
                return System.Reactive.Disposables.Disposable.Empty;
            subscription = EveryPass(Step);
            return System.Reactive.Disposables.Disposable.Create(() =>
            {
                finished = true;
                subscription.Dispose();
            });
        }
    }
}
