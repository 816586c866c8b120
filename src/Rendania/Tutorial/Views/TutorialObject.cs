/*
 * Keeps its game object active only while the tutorial is running and its phase is below
 * activeUntil, re-checked on every phase change.
 */
using Rendania.Tutorial.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class TutorialObject : MB
    {
        #region construction

        [Header("Activation")]
        [SerializeField] TutorialPhase activeUntil = TutorialPhase.Tut2Input;

        #endregion

        #region life cycle

        void Start() { CallWhenMetaControllerReady(SetUp); }

        #endregion

        void SetUp() { TutorialService.Phase.Subscribe(_ => Refresh()).AddTo(this); }

        /// <summary>
        /// Relies on TutorialPhase ordering, so reaching activeUntil itself already hides the
        /// object.
        /// </summary>
        void Refresh() { SetActive(!TutorialService.IsFinishedOrDisabled() && TutorialService.Phase.Value < activeUntil); }
    }
}
