/*
 * Shows a yes/no dialog with a title and description and lets callers await the answer as a
 * UniTask<bool>. Show creates a fresh completion source, fills the texts and animates in. Confirm
 * resolves it with true, while both the cancel and close buttons resolve false, and each hides the
 * popup first. When marked global, the instance registers itself in the blackboard while enabled
 * so other code can reach it.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.View {
    public class DecisionPopup : Popups.Popup {

        [Header("Decision Popup Settings")]
        [SerializeField] private bool isGlobalInstance = true;
        [SerializeField] private Button confirmButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private TMPro.TMP_Text titleText;
        [SerializeField] private TMPro.TMP_Text descText;

        /// <summary>
        /// Replaced on each Show; the button handlers resolve whichever source is current.
        /// </summary>
        private UniTaskCompletionSource<bool> taskCompletion;

        protected override void Start() {
            confirmButton.onClick.AddListener(Confirm);
            cancelButton.onClick.AddListener(Cancel);
            // Close is wired to Cancel, so dismissing the dialog counts as a negative answer.
            closeButton.onClick.AddListener(Cancel);
        }

        public async UniTask<bool> Show(string title, string desc) {
            PrepareTask();
            SetTexts(title, desc);
            AnimateShow();
            return await taskCompletion.Task;
        }

        private void PrepareTask() {
            taskCompletion = new UniTaskCompletionSource<bool>();
        }

        private void SetTexts(string title, string desc) {
            titleText.text = title;
            descText.text = desc;
        }

        void Confirm() {
            Hide();
            // TrySetResult ignores any result after the first, so a repeated click after
            // resolution changes nothing.
            taskCompletion.TrySetResult(true);
        }

        void Cancel() {
            Hide();
            taskCompletion.TrySetResult(false);
        }

        private void OnEnable() {
            if (!isGlobalInstance)
                return;

            BlackboardService.DecisionPopup.Value = this;
        }

        private void OnDisable() {
            if (!isGlobalInstance)
                return;

            // Clears the slot only if it still points here, so an instance that registered later
            // keeps its place.
            if (BlackboardService.DecisionPopup.Value == this) {
                BlackboardService.DecisionPopup.Value = null;
            }
        }

        protected override GameObject GetMainParent() {
            return content.gameObject;
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();

            EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
            EnsureComponent(cancelButton, out cancelButton, "Content/Cancel");
            EnsureComponent(closeButton, out closeButton, "Content/Close");
            EnsureComponent(titleText, out titleText, "Content/Title");
            EnsureComponent(descText, out descText, "Content/Desc");
        }

    }
}
