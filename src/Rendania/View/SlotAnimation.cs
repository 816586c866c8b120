/*
 * Plays a staggered pop-in for an item in a row: the item scales from zero to full size after a
 * delay that grows with its index. A little later, an optional particle burst and sound play.
 * Enabling the object hides the particle, so it appears only when the effect fires.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.View {
    public class SlotAnimation : MB {

        [Header("Anim")]
        [SerializeField] float initialDelay = 0.3f;
        [SerializeField] private float delay = 0.3f;
        /// <summary>
        /// The effects fire this long after the slot's tween starts; with the defaults, slot 2
        /// fires at 1.0 s.
        /// </summary>
        [SerializeField] private float effectDelay = 0.1f;
        [SerializeField] private float showSpeed = 1f;
        [SerializeField] private Ease easing = Ease.OutBack;
        [Header("Optional Effects")]
        [SerializeField] private ParticleSystem particle;
        [SerializeField] private SoundRef sound;

        private void OnEnable() {
            HideEffect();
        }

        public void AnimateShow(int index) {
            // Scale is zeroed before activation so the object does not appear at full size before
            // the tween.
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 1 / showSpeed)
                .SetDelay(initialDelay + index * delay)
                .SetEase(easing);
            ShowEffectAsync(index).Forget();
            SetActive(true);
        }

        async UniTaskVoid ShowEffectAsync(int index) {
            // The destroy token ties this wait to the object's lifetime.
            await Tasks.DelaySec(initialDelay + index * delay + effectDelay, GetDestroyToken());
            ShowEffect();
        }

        void ShowEffect() {
            ShowParticle();
            PlaySound();
        }

        private void PlaySound() {
            if (sound == null) return;

            SoundsManager.PlaySoundEffect(sound.GetNext());
        }

        private void ShowParticle() {
            if (particle == null)
                return;
            particle.SetActive(true);
            // Clear removes leftover particles so each replay starts fresh.
            particle.Clear();
            particle.Play();
        }

        private void HideEffect() {
            if (particle == null)
                return;
            particle.SetActive(false);
        }

        public void SetSound(SoundRef sound) {
            this.sound = sound;
        }
    }
}
