/*
 * Turns particle emission on or off to follow the tutorial phase. After the meta controller is
 * ready and one frame has passed, it subscribes to phase changes only if the tutorial is active. A
 * phase listed in animateShowOn enables emission on every particle system after delay; any other
 * phase disables emission at once.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Tutorial.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class TutorialParticle : MB
    {
        #region construction

        [Header("Activation")]
        [SerializeField] TutorialPhase[] animateShowOn;

        [Header("Refs")]
        [SerializeField] ParticleSystem[] particles;

        #endregion

        [SerializeField] float delay = 1f;

        #region life cycle

        void Start() { CallWhenMetaControllerReady(SetUp); }

        #endregion

        void SetUp() { SetUpAsync().Forget(); }

        async UniTaskVoid SetUpAsync()
        {
            // The one-frame wait is cancelled if the object is destroyed, so the tutorial check
            // never runs on a destroyed component.
            await Tasks.Yield(GetDestroyToken());
            if (IsTutorialActive())
                PrepareForActiveTutorial();
        }

        void PrepareForActiveTutorial() { TutorialService.Phase.Subscribe(UpdateState).AddTo(this); }

        void UpdateState(TutorialPhase value)
        {
            // Show is only reached through AnimateShow, so emission is never switched on without
            // the delay.
            if (animateShowOn.Contains(value)) AnimateShow();
            else Hide();
        }

        void Show()
        {
            foreach (var ps in particles)
            {
                // The emission module is a struct handle, yet setting enabled on the local copy
                // still changes the particle system it came from.
                var em = ps.emission;
                em.enabled = true;
            }
        }

        void Hide()
        {
            foreach (var ps in particles)
            {
                var em = ps.emission;
                em.enabled = false;
            }
        }

        /// <summary>
        /// Each matching phase starts its own timer, owned by this component and disposed with it.
        /// </summary>
        void AnimateShow() { RXService.Timer(delay).Subscribe(_ => Show()).AddTo(this); }

        bool IsTutorialActive() { return TutorialService.IsActive(); }

        #region editor

        void EditorSetUp() { this.EnsureArray(particles, out particles); }

        #endregion
    }
}
