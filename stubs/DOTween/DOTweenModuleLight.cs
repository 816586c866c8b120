// Stand-in for DOTween's Light shortcuts (DG.Tweening): a Light's intensity and shadow strength.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleLight
    {
        public static Tweener DOIntensity(this Light target, float endValue, float duration)
            => DOTween.Value(() => target.intensity, v => target.intensity = v, endValue, duration, Mathf.LerpUnclamped, target);

        public static Tweener DOShadowStrength(this Light target, float endValue, float duration)
            => DOTween.Value(() => target.shadowStrength, v => target.shadowStrength = v, endValue, duration, Mathf.LerpUnclamped, target);
    }
}
