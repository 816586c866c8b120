/*
 * Shows one tooltip that is reused for all tutorial steps. Show stores the trigger and anchor,
 * fades the panel in when it was hidden, and types the trigger's texts one page at a time, showing
 * the button between pages. A click, or the ContinueTutorial input while the button is visible,
 * either moves to the next page or ends the step. Ending the step fades the panel out and raises
 * the closed event on the blackboard. Update keeps the panel on its anchor every frame.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Tutorial.Views
{
    public class TutorialTooltip : MB, ITooltip
    {
        #region construction

        [Header("Show Anim")]
        [SerializeField] Ease showEase = Ease.OutQuart;
        [SerializeField] float showDuration = 0.33f;

        [Header("Hide Anim")]
        [SerializeField] Ease hideEase = Ease.OutQuart;
        [SerializeField] float hideDuration = 0.33f;

        [Header("Typing Anim")]
        [SerializeField] float initialDelay = 1f;

        [SerializeField] TextTyper textTyper;
        [SerializeField] Button button;
        [SerializeField] CanvasGroup canvasGroup;

        #endregion

        RectTransform anchor;
        /// <summary>
        /// Cleared as soon as hiding starts, not when the fade ends, so a Show during the fade-out
        /// counts as a new show.
        /// </summary>
        bool isShown;
        /// <summary>
        /// Handshake flag: WaitForInput sets it and waits; the next click clears it instead of
        /// closing the tooltip.
        /// </summary>
        bool hasMoreText;
        TutorialTextTrigger trigger;

        #region life cycle

        void Start() { button.AddCallback(OnButtonClicked); }

        #endregion

        public void Show(RectTransform anchor, TutorialTextTrigger trigger)
        {
            this.trigger = trigger;
            this.anchor = anchor;
            // Only a fresh show waits initialDelay before typing; a tooltip that is already
            // visible types its next step at once.
            float delay = isShown ? 0f : initialDelay;
            UpdatePosition();
            AnimateShow();
            HideButton();
            TypeAllTexts(GetTexts(), delay).Forget();
        }

        void UpdatePosition() { transform.position = anchor.position; }

        void AnimateShow()
        {
            if (isShown) return;

            isShown = true;
            // Without a show animation the alpha jumps straight to 1.
            canvasGroup.alpha = trigger.showAnim ? 0 : 1;

            if (trigger.showAnim)
                canvasGroup
                    .DOFade(1f, showDuration)
                    .SetEase(showEase);

            SetActive(active: true);
        }

        public void AnimateHide()
        {
            HideButton();
            // TryToDisable checks this flag, so a Show during the fade-out keeps the object
            // active.
            isShown = false;

            if (!trigger.hideAnim)
            {
                TryToDisable();
                return;
            }

            canvasGroup
                .DOFade(0f, hideDuration)
                .SetEase(hideEase)
                .OnComplete(TryToDisable);
        }

        /// <summary>
        /// Pages are typed in order, with a click wait between pages; for three texts: type, wait,
        /// type, wait, type, then the final button.
        /// </summary>
        async UniTask TypeAllTexts(string[] texts, float firstDelay)
        {
            if (trigger.skipAnimation)
            {
                textTyper.SetRegularText(texts.First());
                if (trigger.buttonEnabled) ShowButton();
                return;
            }

            foreach (var text in texts)
            {
                HideButton();
                await textTyper.TypeText(text, text == texts.First() ? firstDelay : 0f);
                // No wait follows the last page; whether a button appears then depends on
                // buttonEnabled.
                if (text != texts.Last())
                    await WaitForInput();
            }

            if (trigger.buttonEnabled) ShowButton();
        }

        async UniTask WaitForInput()
        {
            ShowButton();
            hasMoreText = true;

            // Stops waiting when the object is destroyed.
            await Tasks.WaitUntil(() => !hasMoreText, GetDestroyToken());
        }

        void HideButton() { button.SetActive(false); }

        void ShowButton() { button.SetActive(true); }

        void TryToDisable()
        {
            if (!isShown)
                SetActive(active: false);
        }

        /// <summary>
        /// With pages left, a click only advances; otherwise it ends the step.
        /// </summary>
        void OnButtonClicked()
        {
            if (hasMoreText)
            {
                Continue();
                return;
            }

            if (trigger.hideOnClick) Hide();
            else
            {
                // The tooltip stays on screen with its button hidden, so it cannot be clicked
                // again until the next Show.
                HideButton();
                DisptachFinishedEvent();
            }
        }

        void Continue() { hasMoreText = false; }

        void Hide()
        {
            AnimateHide();
            DisptachFinishedEvent();
        }

        static void DisptachFinishedEvent() { BlackboardService.TutorialTooltipClosed.OnNext(Unit.Default); }

        void Update()
        {
            // Does nothing until the first Show sets an anchor.
            if (anchor == null) return;

            UpdateInput();
            UpdatePosition();
        }

        void UpdateInput()
        {
            // Keyboard or pad continue input counts only while the button is visible, and it runs
            // the same handler as a click.
            if (!button.IsActive()) return;
            if (!InputService.WasTriggered(InputConfig.ContinueTutorial)) return;
            button.onClick.Invoke();
        }

        string[] GetTexts()
        {
            if (trigger.dynamicTextSource != null)
                return new[] { trigger.dynamicTextSource.GetDynamicText() };

            // Each key is translated, keeping the order of the pages.
            return Array.ConvertAll(trigger.textsKeys, t => GetText(t));
        }

        #region editor

        void EditorSetUp()
        {
            this.EnsureComponent(canvasGroup, out canvasGroup);
            this.EnsureComponent(button, out button, "Content/Button");
            this.EnsureComponent(textTyper, out textTyper, "Content/Text");
        }

        #endregion
    }
}
