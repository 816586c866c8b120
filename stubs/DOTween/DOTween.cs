// Stand-in for DOTween (DG.Tweening): the DOTween static (defaults, generic To tweens, Kill by target).
using System.Linq;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public static class DOTween
    {
        public static bool defaultTimeScaleIndependent;
        public static bool defaultAutoKill = true;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;
        public static LoopType defaultLoopType = LoopType.Restart;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Value(getter, setter, endValue, duration, Mathf.LerpUnclamped);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Value(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t));

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => Value(getter, setter, endValue, duration, Vector2.LerpUnclamped);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Value(getter, setter, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Value(getter, setter, endValue, duration, Color.LerpUnclamped);

        // Tweens only the alpha of a color; the other channels stay as the target has them.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
            => Value(() => getter().a, a =>
            {
                var color = getter();
                color.a = a;
                setter(color);
            }, endValue, duration, Mathf.LerpUnclamped);

        internal static Tweener Value<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp,
            object target = null)
            => TweenManager.Add(new ValueTweener<T>(() => getter(), v => setter(v), endValue, duration, lerp), target);

        internal static Tweener Rotation(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration,
            RotateMode mode, object target)
            => TweenManager.Add(new RotationTweener(() => getter(), v => setter(v), endValue, duration, mode), target);

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
                return 0;
            var killed = TweenManager.All.Where(t => t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))).ToList();
            foreach (var tween in killed)
                tween.DoKill(complete);
            return killed.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var all = TweenManager.All;
            foreach (var tween in all)
                tween.DoKill(complete);
            return all.Count;
        }
    }
}
