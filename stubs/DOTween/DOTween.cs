// Stand-in for DOTween (DG.Tweening): the DOTween static (defaults, the float To tween).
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

        /// <summary>
        /// Only the float overload of To is here; DOTween also has overloads for vectors, colors
        /// and other types.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Value(getter, setter, endValue, duration, Mathf.LerpUnclamped);

        internal static Tweener Value<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp,
            object target = null)
            => TweenManager.Add(new ValueTweener<T>(() => getter(), v => setter(v), endValue, duration, lerp), target);

        internal static Tweener Rotation(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration,
            RotateMode mode, object target)
            => TweenManager.Add(new RotationTweener(() => getter(), v => setter(v), endValue, duration, mode), target);
    }
}
