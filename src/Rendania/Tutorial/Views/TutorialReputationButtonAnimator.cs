/*
 * Drives the reputation button's tutorial state once the meta controller is ready and a frame has
 * passed, and only while the tutorial is active. The object hides itself if the phase at that
 * moment is in hideOn. Every later phase in animateOn turns the particle object on after
 * particleDelay.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Tutorial.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class TutorialReputationButtonAnimator : MB
    {
        #region construction

        [Header("Activation")]
        [SerializeField] TutorialPhase[] hideOn;
        [SerializeField] TutorialPhase[] animateOn;

        [Header("Particle")]
        [SerializeField] GameObject particle;
        [SerializeField] float particleDelay;

        #endregion

        #region life cycle

        void Start() { CallWhenMetaControllerReady(SetUp); }

        #endregion

        void SetUp() { SetUpAsync().Forget(); }

        async UniTaskVoid SetUpAsync()
        {
            await Tasks.Yield(GetDestroyToken());

            if (!IsTutorialActive())
                return;

            // Checks only the phase current at setup; later phases in hideOn do not hide it, and
            // nothing here shows it again.
            foreach (var p in hideOn)
                if (TutorialService.Phase.Value == p)
                    SetActive(false);

            // The filter passes only phases listed in animateOn; each one schedules its own
            // delayed activation.
            TutorialService.Phase.Where(p => animateOn.Contains(p)).Subscribe(_ => Show()).AddTo(this);
        }

        void Show()
        {
            RXService.Timer(particleDelay)
                     .Subscribe(_ =>
                      {
                          // The particle is only ever switched on here, so it stays visible once
                          // shown.
                          particle.SetActive(true);
                      })
                     .AddTo(this);
        }

        bool IsTutorialActive() { return TutorialService.IsActive(); }

        #region editor

        void EditorSetUp() { EnsureComponent(particle, out particle); }

        #endregion
    }
}
