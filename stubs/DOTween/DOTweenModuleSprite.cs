// Stand-in for DOTween's sprite module (DG.Tweening): the alpha of a SpriteRenderer's color.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => DOTween.Value(() => target.color.a, a => target.color = ShortcutExtensions.WithAlpha(target.color, a),
                endValue, duration, Mathf.LerpUnclamped, target);
    }
}
