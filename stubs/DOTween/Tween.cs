// Stand-in for DOTween (DG.Tweening): tweens on the engine stand-in's frame loop (FrameLoop.Updating).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object id;
        public float timeScale = 1f;
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType = DOTween.defaultEaseType;
        internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        internal float easePeriod = DOTween.defaultEasePeriod;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isPlaying = true;
        internal bool startedUp;
        internal bool isComplete;
        internal float delayElapsed;
        internal float elapsed;
        bool onStartCalled;
        TaskCompletionSource<bool> waiter;

        public object target { get; internal set; }
        public bool active { get; internal set; }
        public bool isIndependentUpdate { get; internal set; } = DOTween.defaultTimeScaleIndependent;

        // Takes the start value from the target (when the tween starts, after its delay).
        protected abstract void Startup();

        // Sets the target to the eased position: 0 the start value, 1 the end value.
        protected abstract void Apply(float position);

        internal void Update(float deltaTime)
        {
            if (!active || !isPlaying)
                return;
            if (target is UnityEngine.Object o && !o)
            {
                DoKill(false);
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                    return;
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!startedUp && !DoStartup())
                return;
            GotoElapsed(elapsed + deltaTime * timeScale);
        }

        bool DoStartup()
        {
            startedUp = true;
            try { Startup(); }
            catch (Exception e)
            {
                Debug.LogWarning($"DOTween: the target of a tween could not be read, the tween is killed ({e.Message})");
                DoKill(false);
                return false;
            }
            if (!onStartCalled)
            {
                onStartCalled = true;
                Call(onStart);
            }
            return active;
        }

        void GotoElapsed(float to)
        {
            elapsed = Math.Max(0f, to);
            if (loops >= 0 && elapsed >= duration * loops)
            {
                elapsed = duration * loops;
                Render(loops - 1, duration, true);
                if (active)
                    Finish();
                return;
            }
            var loop = duration > 0f ? (int)(elapsed / duration) : 0;
            Render(loop, elapsed - loop * duration, false);
            if (active)
                Call(onUpdate);
        }

        void Render(int loop, float time, bool end)
        {
            var backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float position;
            if (end)
                position = backwards ? 0f : 1f;
            else
                position = EaseManager.Evaluate(easeType, backwards ? duration - time : time, duration, easeOvershootOrAmplitude, easePeriod);
            if (loopType == LoopType.Incremental)
                position += loop;
            try { Apply(position); }
            catch (Exception e)
            {
                Debug.LogWarning($"DOTween: the target of a tween could not be set, the tween is killed ({e.Message})");
                DoKill(false);
            }
        }

        void Finish()
        {
            isComplete = true;
            isPlaying = false;
            Call(onUpdate);
            Call(onComplete);
            Release();
            if (autoKill)
                DoKill(false);
        }

        internal void DoKill(bool complete)
        {
            if (!active)
                return;
            if (complete)
            {
                DoComplete();
                if (!active)
                    return;
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            Call(onKill);
            Release();
        }

        internal void DoComplete()
        {
            if (!active || isComplete || loops < 0)
                return;
            delayElapsed = delay;
            if (!startedUp && !DoStartup())
                return;
            GotoElapsed(duration * loops);
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active)
                return;
            if (changeDelayTo >= 0f)
                delay = changeDelayTo;
            delayElapsed = includeDelay ? 0f : delay;
            elapsed = 0f;
            isComplete = false;
            isPlaying = true;
            if (startedUp)
                Render(0, 0f, false);
        }

        internal void DoGoto(float to, bool andPlay)
        {
            if (!active)
                return;
            delayElapsed = delay;
            if (!startedUp && !DoStartup())
                return;
            isComplete = false;
            isPlaying = andPlay;
            GotoElapsed(to);
        }

        internal Task WaitForCompletion()
        {
            if (!active || isComplete)
                return Task.CompletedTask;
            waiter ??= new TaskCompletionSource<bool>();
            return waiter.Task;
        }

        void Release()
        {
            var done = waiter;
            waiter = null;
            done?.TrySetResult(true);
        }

        void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public abstract class Tweener : Tween { }

    // A tween of a value read and written through a getter and a setter, eased between its start and end.
    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Startup() => startValue = getter();

        protected override void Apply(float position)
            => setter(position == 1f ? endValue : position == 0f ? startValue : lerp(startValue, endValue, position));
    }

    // A rotation tween: to euler angles by the shortest way (Fast), or by the raw difference (FastBeyond360), or by
    // adding the angles around the local or world axes.
    sealed class RotationTweener : Tweener
    {
        readonly Func<Quaternion> getter;
        readonly Action<Quaternion> setter;
        readonly Vector3 endValue;
        readonly RotateMode mode;
        Quaternion startRotation;
        Vector3 startEuler;
        Vector3 change;

        internal RotationTweener(Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.mode = mode;
        }

        protected override void Startup()
        {
            startRotation = getter();
            startEuler = startRotation.eulerAngles;
            switch (mode)
            {
                case RotateMode.Fast:
                    change = new Vector3(Shortest(endValue.x - startEuler.x), Shortest(endValue.y - startEuler.y), Shortest(endValue.z - startEuler.z));
                    break;
                case RotateMode.FastBeyond360:
                    change = endValue - startEuler;
                    break;
                default:
                    change = endValue;
                    break;
            }
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }

        protected override void Apply(float position)
        {
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    setter(startRotation * Quaternion.Euler(change * position));
                    break;
                case RotateMode.WorldAxisAdd:
                    setter(Quaternion.Euler(change * position) * startRotation);
                    break;
                default:
                    setter(position == 1f ? Quaternion.Euler(endValue) : Quaternion.Euler(startEuler + change * position));
                    break;
            }
        }
    }

    // The live tweens, advanced once a frame on the engine's frame loop.
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            tween.active = true;
            tweens.Add(tween);
            FrameLoop.Updating -= Update;
            FrameLoop.Updating += Update;
            return tween;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        internal static int Kill(object target, bool complete)
        {
            var killed = tweens.FindAll(t => t.target == target);
            killed.ForEach(t => t.DoKill(complete));
            return killed.Count;
        }

        /// <summary>
        /// Every tween advances here on the frame loop's one update. DOTween also offers late,
        /// fixed and manual update types, which this stub does not provide.
        /// </summary>
        static void Update()
        {
            foreach (var tween in tweens.ToArray())
                tween.Update(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }
}
