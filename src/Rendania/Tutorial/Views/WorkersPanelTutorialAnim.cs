/*
 * Draws attention to a profession's worker panel during the first tutorial. On enable outside the
 * first tutorial it switches itself off; otherwise, while no villager has the given profession, it
 * slides the panel from anchoredFrom to anchoredTo, blinks once after blinkInitialDelay, plays an
 * optional sound, and keeps blinking every blinkInterval. Blinking stops as soon as the profession
 * count leaves zero.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.View.HUD;
using UniRx;
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class WorkersPanelTutorialAnim : GameMB
    {
        #region construction

        [Header("Anim")]
        [SerializeField] RectTransform toAnim;
        [SerializeField] float animDuration = 1f;
        [SerializeField] float animDelay = 0f;
        [SerializeField] Ease animEase = Ease.OutQuad;
        [SerializeField] Vector2 anchoredFrom;
        [SerializeField] Vector2 anchoredTo;

        [Header("Anim")]
        [SerializeField] UIBlink blink;
        [SerializeField] float blinkInitialDelay = 1f;
        [SerializeField] float blinkInterval = 2f;

        [Header("Sound")]
        [SerializeField] SoundRef sound;
        [SerializeField] float soundDelay;

        [Header("Manual Refs")]
        [SerializeField] ProfessionModel model;

        #endregion

        /// <summary>
        /// Uses unscaled time, so blinking keeps going while the game is paused or sped up.
        /// </summary>
        float lastBlinkTime;

        #region life cycle

        void OnEnable()
        {
            if (!TutorialService.IsFirstTutorial(Biome))
            {
                // Disabling the component also stops Update, so it never blinks outside the first
                // tutorial.
                enabled = false;
                return;
            }

            // Resetting here makes the periodic blink wait a full interval after each enable.
            lastBlinkTime = Time.unscaledTime;
            CheckForAnim();
        }

        void CheckForAnim()
        {
            if (!ShouldShowAnim())
                return;

            ShowAsync().Forget();
        }

        #endregion

        /// <summary>
        /// Uses the villager count for model's profession; any villager with it ends both the
        /// slide-in and the blinking.
        /// </summary>
        bool ShouldShowAnim() { return VillagersService.GetProfessionCount(model.Name) == 0; }

        void Update()
        {
            if (!ShouldBlink()) return;
            Blink();
        }

        void Blink()
        {
            lastBlinkTime = Time.unscaledTime;
            blink.Blink();
        }

        /// <summary>
        /// With blinkInterval 2 and a last blink at 10, the next blink comes on the first frame
        /// after 12; any blink resets this time.
        /// </summary>
        bool ShouldBlink() { return ShouldShowAnim() && Time.unscaledTime > lastBlinkTime + blinkInterval; }

        async UniTask ShowAsync()
        {
            await Tasks.Yield(GetDestroyToken());

            // The object may be disabled during the frame wait, so the animation is skipped then.
            if (!isActiveAndEnabled)
                return;

            // Snaps to the start position so the slide always runs the full distance.
            toAnim.anchoredPosition = anchoredFrom;
            toAnim.DOAnchorPos(anchoredTo, animDuration)
                  .SetDelay(animDelay)
                  .SetEase(animEase);

            RXService.Timer(blinkInitialDelay)
                     .Subscribe(_ => Blink())
                     .AddTo(this);

            RXService.Timer(soundDelay)
                     .Subscribe(_ => PlaySound())
                     .AddTo(this);
        }

        void PlaySound()
        {
            if (sound == null)
                return;
            SoundsManager.PlaySoundEffect(sound.GetNext());
        }
    }
}
