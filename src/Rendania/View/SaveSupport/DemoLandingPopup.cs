/*
 * Greets players on a non-demo build whose account is not yet marked full version, and sets that
 * mark when the popup closes. Start wires the buttons and, once the meta controller is ready,
 * yields once before checking the flag and build; it then sends a demo-conversion funnel event and
 * animates in. Replaying the tutorial asks for confirmation through the shared decision popup,
 * then locks the buttons, resets the tutorial and loads the world map.
 */
using Cysharp.Threading.Tasks;
using Rendania.View.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.SaveSupport {
    public class DemoLandingPopup : Popup {

        [SerializeField] private Button replayTutorialButton;
        [SerializeField] private Button closeButton;

        /// <summary>
        /// Reads and writes the account's flag directly; Hide sets it, so a later check sees the
        /// popup as already handled.
        /// </summary>
        bool IsFullVersion {
            get => MetaStateService.Account.fullVersion;
            set => MetaStateService.Account.fullVersion = value;
        }

        protected override void Start() {
            StartButtons();
            CallWhenMetaControllerReady(CheckForShow);
        }

        void StartButtons() {
            replayTutorialButton.AddCallback(ReplayTutorial);
            closeButton.AddCallback(Hide);
        }

        void CheckForShow() {
            CheckForShowDelayed().Forget();
        }

        async UniTaskVoid CheckForShowDelayed() {
            // Yields once before reading the flags, and the destroy token ties that wait to this
            // object's lifetime.
            await Tasks.Yield(GetDestroyToken());

            // Shows only when the account flag is false and the build is not a demo.
            if (!IsFullVersion && !Build.isDemo) {
                Show();
            }
        }

        void Show() {
            SendAnalytics();
            AnimateShow();
        }

        void ReplayTutorial() {
            ReplayTutorialAsync().Forget();
        }

        public async UniTaskVoid ReplayTutorialAsync() {
            var decision = await GetDecisionPopup().Show(GetText("GameUI_GameMenu_ReplayTutorial_PopupHeader"), GetText("GameUI_GameMenu_ReplayTutorial_PopupDesc"));
            // A false answer, from cancel or close, leaves everything unchanged.
            if (!decision)
                return;

            // Both buttons are locked before the tutorial reset and the map load start.
            DisableButtons();
            TutorialService.ResetTutorial();
            Controller.LoadWorldMap().Forget();
        }

        private async UniTaskVoid ResetProgressAsync() {
            var decision = await GetDecisionPopup().Show(GetText("GameUI_GameMenu_ResetProgress_PopupHeader"), GetText("GameUI_GameMenu_ResetProgress_PopupDesc", ProfilesService.GetProfileDisplayName()));
            if (!decision)
                return;

            MetaStateService.ResetProgress();
        }

        /// <summary>
        /// Every close, including the close button, marks the account full version before the base
        /// hide runs.
        /// </summary>
        public override void Hide() {
            IsFullVersion = true;
            base.Hide();
        }

        protected override GameObject GetMainParent() {
            return content.gameObject;
        }

        void SendAnalytics() {
            AnalyticsService.Funnel.OnDemoConverted();
        }

        void DisableButtons() {
            replayTutorialButton.interactable = false;
            closeButton.interactable = false;
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();

            EnsureComponent(replayTutorialButton, out replayTutorialButton, "Content/ReplayButton");
            EnsureComponent(closeButton, out closeButton, "Content/CloseButton");
        }

    }
}
