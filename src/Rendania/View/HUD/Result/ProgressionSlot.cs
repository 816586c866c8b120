/*
 * Base slot for the progression panel that reveals an unlocked item with an icon, an optional
 * amount text, the meta reward unlock sound and a burst of particles. The Show overloads chain
 * from sprite and text down to the parameterless Show. That final Show plays the effects, calls
 * SetAsLast and activates the object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Result
{
    public class ProgressionSlot : GameMB
    {
        [SerializeField] Image icon;
        [SerializeField] TMP_Text amountText;
        [SerializeField] ParticleSystem[] unlockParticles;

        public void Show(Sprite sprite, string text)
        {
            SetUpIcon(sprite);
            Show(text);
        }

        public void Show(string text)
        {
            SetUpText(text);
            Show();
        }

        /// <summary>
        /// Every reveal path ends here, so the sound and particles play whichever overload was
        /// called.
        /// </summary>
        public void Show()
        {
            PlayUnlockSound();
            PlayParticle();
            SetAsLast();
            SetActive(true);
        }

        private void SetUpIcon(Sprite sprite)
        {
            icon.sprite = sprite;
        }

        private void SetUpText(string text)
        {
            amountText.text = text;
            // A null text hides the amount label; an empty string still leaves it active.
            amountText.SetActive(text != null);
        }

        private void PlayParticle()
        {
            foreach (var p in unlockParticles)
            {
                // Clearing before Play restarts each system with no particles, so a repeated
                // reveal replays the full burst.
                p.Clear();
                p.Play();
            }
        }

        private void PlayUnlockSound()
        {
            SoundsManager.PlaySoundEffect(Sounds.MetaRewardUnlock);
        }

        private void EdtorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(amountText, out amountText, "Amount");
            this.EnsureArray(unlockParticles, out unlockParticles, "UnlockParticle");
        }
    }
}
