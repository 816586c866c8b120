/*
 * Asks whether to retry or log out after a Twitch error published by the Twitch service. Each
 * non-null error task shows the popup with the error inserted into a localized description. Either
 * button writes the decision into the task and completes its completion source so the waiting code
 * can read it, then clears the reference and hides the popup. AddTo ends the subscription with
 * this object.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;
using Rendania.Services.Twitch.Networking;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;

namespace Rendania.View.Twitch {
    public class TwitchErrorPopup : Popup {

        [SerializeField] private UnityEngine.UI.Button retryButton;
        [SerializeField] private UnityEngine.UI.Button logoutButton;
        [SerializeField] private TMPro.TMP_Text descText;

        /// <summary>
        /// Held from Show until a button press and null afterwards.
        /// </summary>
        private TwitchErrorTask task;

        protected override void Start() {
            StartButtons();
            PrepareForEvents();
        }

        private void StartButtons() {
            retryButton.AddCallback(RetryClicked);
            logoutButton.AddCallback(LogoutClicked);
        }

        private void PrepareForEvents() {
            TwitchService.ErrorTask
                .Where(t => t != null)
                .Subscribe(Show)
                .AddTo(this);
        }

        private void Show(TwitchErrorTask task) {
            this.task = task;
            SetUpTexts();
            AnimateShow();
        }

        private void SetUpTexts() {
            descText.text = GetText("MenuUI_TwitchErrorPopup_Desc_Generic", task.error);
        }

        void RetryClicked() {
            SetResult(TwitchErrorDecision.Retry);
        }

        void LogoutClicked() {
            SetResult(TwitchErrorDecision.Logout);
        }

        void SetResult(TwitchErrorDecision decision) {
            // The decision is written before completion so the awaiting side can read it when it
            // resumes.
            task.decision = decision;
            task.completionSource.TrySetResult();
            // Cleared so the finished task is not kept.
            task = null;
            Hide();
        }

        protected override GameObject GetMainParent() {
            return content.gameObject;
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();

            EnsureComponent(retryButton, out retryButton, "Content/Retry");
            EnsureComponent(logoutButton, out logoutButton, "Content/Logout");
            EnsureComponent(descText, out descText, "Content/Desc");
        }

    }
}
