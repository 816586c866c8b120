// Stand-in for DOTween's UI module (DG.Tweening): RectTransform, Image and CanvasGroup shortcuts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these seven shortcuts are here; DOTween's UI module also tweens Graphic, Text, Slider,
    /// ScrollRect and more.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.Value(() => target.anchoredPosition, v => target.anchoredPosition = ShortcutExtensions.Snap(v, snapping),
                endValue, duration, Vector2.LerpUnclamped, target);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => DOTween.Value(() => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(ShortcutExtensions.Snap(x, snapping), target.anchoredPosition.y),
                endValue, duration, Mathf.LerpUnclamped, target);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => DOTween.Value(() => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, ShortcutExtensions.Snap(y, snapping)),
                endValue, duration, Mathf.LerpUnclamped, target);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.Value(() => target.sizeDelta, v => target.sizeDelta = ShortcutExtensions.Snap(v, snapping),
                endValue, duration, Vector2.LerpUnclamped, target);

        public static Tweener DOColor(this Image target, Color endValue, float duration)
            => DOTween.Value(() => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped, target);

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => DOTween.Value(() => target.color.a, a => target.color = ShortcutExtensions.WithAlpha(target.color, a), endValue, duration, Mathf.LerpUnclamped, target);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.Value(() => target.alpha, a => target.alpha = a, endValue, duration, Mathf.LerpUnclamped, target);
    }
}
