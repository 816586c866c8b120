// Stand-in for Unity's player loop: the frame loop that drives the MonoBehaviour lifecycle, time and the
// main-thread continuations. Not a Unity API: the host (and tests) call RunFrame; UniRx/UniTask stand-ins hook in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class FrameLoop
    {
        public const float DefaultFrameTime = 1f / 60f;

        /// Seconds of game time that one frame advances.
        public static float FrameTime = DefaultFrameTime;

        public static event Action Updating;
        public static event Action LateUpdating;
        public static event Action EndOfFrame;

        public static Thread MainThread { get; private set; } = Thread.CurrentThread;
        public static bool QuitRequested { get; internal set; }

        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly MainThreadContext context = new MainThreadContext();

        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();

        /// Makes the calling thread the engine's main thread: continuations of awaits come back to it.
        public static void Install()
        {
            MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// Queues an action to run on the main thread at the next frame (or at the next pump).
        public static void Post(Action action) => posted.Enqueue(action);

        public static bool IsMainThread => Thread.CurrentThread == MainThread;

        /// Runs the queued main-thread work.
        public static void Pump()
        {
            var count = posted.Count;
            while (count-- > 0 && posted.TryDequeue(out var action))
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// One frame: time, posted work, Start, Update, LateUpdate, then the destruction of what was destroyed.
        public static void RunFrame()
        {
            if (SynchronizationContext.Current != context)
                Install();

            Time.Advance(FrameTime);
            Pump();
            SceneManagement.SceneManager.ProcessPendingLoads();
            RunStarts();
            foreach (var b in Behaviours.ToArray())
                if (Lifecycle.Find(b.GetType(), "Update") != null && b.started && b.isActiveAndEnabled)
                    Lifecycle.Call(b, "Update");
            Raise(Updating);
            Pump();
            foreach (var b in Behaviours.ToArray())
                if (Lifecycle.Find(b.GetType(), "LateUpdate") != null && b.started && b.isActiveAndEnabled)
                    Lifecycle.Call(b, "LateUpdate");
            Raise(LateUpdating);
            DestroyPending();
            Raise(EndOfFrame);
            Input.EndFrame();
        }

        /// Like Unity's player loop, a failing handler is logged and the others still run.
        static void Raise(Action handlers)
        {
            if (handlers == null)
                return;
            foreach (Action handler in handlers.GetInvocationList())
            {
                try { handler(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// Runs frames until the condition holds or the frame limit is reached; returns whether it holds.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (var i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                RunFrame();
            }
            return condition();
        }

        public static void RunFrames(int frames)
        {
            for (var i = 0; i < frames; i++)
                RunFrame();
        }

        internal static void RunStarts()
        {
            while (true)
            {
                var ready = PendingStart.FindAll(b => b.isActiveAndEnabled);
                if (ready.Count == 0)
                    return;
                foreach (var b in ready)
                {
                    PendingStart.Remove(b);
                    if (b.started || b.isDestroyed)
                        continue;
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
            }
        }

        internal static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                var list = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in list)
                    Object.DestroyNow(o);
            }
        }

        /// Forgets every object and queued work: a new run of the engine (tests start from here).
        public static void Reset()
        {
            foreach (var go in GameObject.All.ToArray())
                Object.DestroyNow(go);
            Behaviours.Clear();
            PendingStart.Clear();
            PendingDestroy.Clear();
            while (posted.TryDequeue(out _)) { }
            Updating = null;
            LateUpdating = null;
            EndOfFrame = null;
            QuitRequested = false;
            Time.ResetClock();
            SceneManagement.SceneManager.Reset();
            Resources.ClearCache();
            Install();
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) d(state);
                else
                {
                    using var done = new ManualResetEventSlim();
                    posted.Enqueue(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
