/*
 * Shows a one-time popup once the meta controller is ready. It shows only when at least one game
 * is finished, earlyAccessPopupShown is false, sfEventCompleted is true and sfEventPopupShown is
 * false. Show waits two frames, sets both flags and then animates in, so later checks fail.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using Rendania.View.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class EarlyAccessEventPopup : Popup
    {
        [SerializeField] private Button closeButton;

        public MarketingState State => MetaStateService.Marketing;

        protected override void Start()
        {
            base.Start();

            StartButton();
            CallWhenMetaControllerReady(CheckForShowingConditions);
        }

        void StartButton()
        {
            closeButton.onClick.AddListener(Hide);
        }

        void CheckForShowingConditions()
        {
            if (ShouldShow())
            {
                Show().Forget();
            }
        }

        bool ShouldShow()
        {
            // Both halves must hold. EarlyAccessPopup uses the same first half with this second
            // half negated, so one state never satisfies both popups.
            return ShouldShowRegularPopup() && MeetsEventConditions();
        }

        static bool ShouldShowRegularPopup()
        {
            return MetaStateService.Stats.gamesFinished > 0 && !MetaStateService.Marketing.earlyAccessPopupShown;
        }

        bool MeetsEventConditions()
        {
            return !State.sfEventPopupShown && State.sfEventCompleted;
        }

        async UniTaskVoid Show()
        {
            // If the popup is destroyed during the wait, the destroy token cancels it and neither
            // flag is set.
            await Tasks.DelayFrame(2, GetDestroyToken());

            MarkAsSeen();
            AnimateShow();
        }

        void MarkAsSeen()
        {
            State.earlyAccessPopupShown = true;
            State.sfEventPopupShown = true;
        }

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(closeButton, out closeButton, "Content/Close");

            Hide();
        }
    }
}
