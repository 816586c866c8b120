/*
 * Shows tutorial tooltips anchored to this element. After setup and a one-frame wait, the
 * component deactivates itself if the tutorial is inactive; otherwise it watches the phase and,
 * for every trigger whose showOn matches, waits that trigger's showDelay, then hands the trigger
 * to the shared TutorialTooltip and optionally plays a sound. TutorialTextTrigger holds the
 * per-trigger settings that the tooltip reads.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Tutorial.Model;
using Rendania.View;
using UniRx;
using UnityEngine;

namespace Rendania.Tutorial.Views
{
    public class TutorialText : MB
    {
        #region construction

        [Header("Activation")]
        [SerializeField] TutorialTextTrigger[] triggers;

        #endregion

        #region life cycle

        void Start() { CallWhenMetaControllerReady(SetUp); }

        #endregion

        void SetUp() { SetUpAsync().Forget(); }

        async UniTaskVoid SetUpAsync()
        {
            await Tasks.Yield(GetDestroyToken());

            if (!IsTutorialActive())
            {
                SetActive(false);
                return;
            }

            TutorialService.Phase.Subscribe(UpdateState).AddTo(this);
        }

        void UpdateState(TutorialPhase phase)
        {
            // Triggers are not exclusive: several can match one phase, and each Show call passes
            // the shared tooltip a new trigger, so the last to finish its delay is the one shown.
            foreach (var t in triggers)
                if (t.showOn == phase)
                    Show(t).Forget();
        }

        async UniTaskVoid Show(TutorialTextTrigger trigger)
        {
            // Destroying this object cancels the delay, so no tooltip appears for a destroyed
            // anchor.
            await Tasks.DelaySec(trigger.showDelay, GetDestroyToken());
            // The tooltip then follows this RectTransform every frame.
            TooltipsService.Get<TutorialTooltip>().Show(RectTransform, trigger);
            if (trigger.playSound)
                SoundsManager.PlaySoundEffect(Sounds.TutorialTextShow);
        }

        bool IsTutorialActive() { return TutorialService.IsActive(); }
    }

    [Serializable]
    public class TutorialTextTrigger
    {
        [LocalizationString]
        public string[] textsKeys;
        /// <summary>
        /// When set, this replaces textsKeys entirely with a single dynamic text.
        /// </summary>
        public DynamicText dynamicTextSource;
        public float showDelay;
        /// <summary>
        /// Skipping shows only the first text, with no typing and no paging.
        /// </summary>
        public bool skipAnimation;
        public TutorialPhase showOn;
        public bool playSound = true;
        public bool buttonEnabled = true;
        /// <summary>
        /// When false, clicking keeps the tooltip on screen but still raises the closed event.
        /// </summary>
        public bool hideOnClick = true;
        public bool showAnim = true;
        public bool hideAnim = true;
    }
}
