// Stand-in for DOTween's audio module (DG.Tweening): an AudioSource's pitch.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleAudio
    {
        public static Tweener DOPitch(this AudioSource target, float endValue, float duration)
            => DOTween.Value(() => target.pitch, p => target.pitch = p, endValue, duration, Mathf.LerpUnclamped, target);
    }
}
