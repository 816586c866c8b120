// Stand-in for DOTween's TextMeshPro module (DG.Tweening): the alpha of a TMP_Text's color.
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleTMP
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
            => DOTween.Value(() => target.color.a, a => target.color = ShortcutExtensions.WithAlpha(target.color, a),
                endValue, duration, Mathf.LerpUnclamped, target);
    }
}
