/*
 * Shows, hides or fades in a UI element according to the tutorial phase, using a CanvasGroup that
 * is added if missing. During an active tutorial every phase change picks one state: animateShowOn
 * fades in with an optional sound, showOn shows at once, and any other phase hides. If the
 * tutorial is not active but not finished either, the current phase is checked once. Once the
 * tutorial is finished or disabled the element is left untouched.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Tutorial.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class TutorialUI : MB
    {
        #region construction

        [Header("Activation")]
        [SerializeField] TutorialPhase[] animateShowOn;
        [SerializeField] TutorialPhase[] playSoundOn;
        [SerializeField] TutorialPhase[] showOn;

        [Header("Anim")]
        [SerializeField] float animDelay = 1f;
        [SerializeField] float animDuration = 1f;
        [SerializeField] Ease animEase = Ease.InOutSine;

        #endregion

        #region life cycle

        void Start() { CallWhenMetaControllerReady(SetUp); }

        #endregion

        CanvasGroup canvasGroup;

        void SetUp() { SetUpAsync().Forget(); }

        async UniTaskVoid SetUpAsync()
        {
            await Tasks.Yield(GetDestroyToken());
            // When finished or disabled neither branch runs, canvasGroup stays unset and the
            // element keeps its authored look.
            if (IsTutorialActive())
                PrepareForActiveTutorial();
            else if (!IsTutorialFinished())
                SetUpStaticState();
        }

        void SetUpStaticState()
        {
            canvasGroup = GetCanvasGroup();
            // This only ever hides; a matching phase leaves the element as it was authored.
            if (!showOn.Contains(TutorialService.Phase.Value)
                && !animateShowOn.Contains(TutorialService.Phase.Value))
                Hide();
        }

        void PrepareForActiveTutorial()
        {
            canvasGroup = GetCanvasGroup();
            TutorialService.Phase.Subscribe(UpdateState).AddTo(this);
        }

        void UpdateState(TutorialPhase value)
        {
            // animateShowOn is checked first, so a phase listed in both arrays gets the fade.
            if (animateShowOn.Contains(value))
                AnimateShow(ShouldPlaySound(value));
            else if (showOn.Contains(value)) Show();
            else Hide();
        }

        bool ShouldPlaySound(TutorialPhase value) { return playSoundOn.Contains(value); }

        void Show()
        {
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;
        }

        void Hide()
        {
            // Stops any fade still running, so it cannot push alpha back up after the hide.
            canvasGroup.DOKill();
            canvasGroup.alpha = 0f;
            canvasGroup.blocksRaycasts = false;
        }

        void AnimateShow(bool playSound)
        {
            // The fade starts from the current alpha, normally 0 after a hide.
            canvasGroup
                .DOFade(1f, animDuration)
                .SetDelay(animDelay)
                .SetEase(animEase);
            if (playSound)
                RXService.Timer(animDelay + animDuration / 2f)
                         .Subscribe(_ => PlaySound())
                         .AddTo(this);

            // Raycasts are blocked right away, while the element is still transparent.
            canvasGroup.blocksRaycasts = true;
        }

        void PlaySound() { SoundsManager.PlaySoundEffect(Sounds.TutorialUIShow); }

        bool IsTutorialActive() { return TutorialService.IsActive(); }

        bool IsTutorialFinished() { return TutorialService.IsFinishedOrDisabled(); }

        CanvasGroup GetCanvasGroup()
        {
            var cg = GetComponent<CanvasGroup>();
            if (cg == null)
                return gameObject.AddComponent<CanvasGroup>();

            return cg;
        }
    }
}
