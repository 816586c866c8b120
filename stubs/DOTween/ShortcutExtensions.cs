// Stand-in for DOTween (DG.Tweening): the Transform shortcuts (move, scale, rotate) tweening the transform itself, and the
// kill of a component's tweens.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only the Transform moves, scales and rotates, plus DOKill, are here; DOTween's shortcuts
    /// also cover cameras, materials and other components.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Value(() => target.position, v => target.position = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped, target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Value(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped, target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Value(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Rotation(() => target.rotation, q => target.rotation = q, endValue, duration, mode, target);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Rotation(() => target.localRotation, q => target.localRotation = q, endValue, duration, mode, target);

        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);

        internal static Vector3 Snap(Vector3 v, bool snapping)
            => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        internal static Vector2 Snap(Vector2 v, bool snapping) => snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;

        internal static float Snap(float v, bool snapping) => snapping ? Mathf.Round(v) : v;

        internal static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
