/*
 * Shows a one-button notice on experimental builds only; on any other build the object deactivates
 * itself in Start. On experimental builds the confirm button hides the notice, and it animates in
 * once the controller is ready.
 */
using Cysharp.Threading.Tasks;
using Rendania.View.Popups;
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.SaveSupport {
    public class ExperimentalLandingPopup : Popup, IWorldObject {

        [SerializeField] private Button confirmButton;

        protected override void Start() {
            if (!Build.isExperimental) {
                SetActive(false);
                // Returns before base.Start, so other builds also skip the base setup.
                return;
            }
            StartButtons();
            CallWhenControllerReady(AnimateShow);
            base.Start();
        }

        void StartButtons() {
            confirmButton.AddCallback(Hide);
        }

        protected override GameObject GetMainParent() {
            return content.gameObject;
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();

            EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
        }

    }
}
