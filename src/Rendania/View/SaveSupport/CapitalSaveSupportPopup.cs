/*
 * Lists capital upgrade refunds and waits for the player to acknowledge them. Each non-null
 * resolve task that the save-support service publishes opens the popup, which fills currency slots
 * from the refund list. The confirm button hides the popup and completes that task. AddTo ties the
 * subscription to this object's lifetime.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.View.Popups;
using Rendania.WorldMap.UI;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Rendania.View.SaveSupport {
    public class CapitalSaveSupportPopup : Popup {

        [SerializeField] private UnityEngine.UI.Button confirmButton;
        [SerializeField] private List<MetaCurrencySlot> currencySlots;

        /// <summary>
        /// Supplied by the service, not created here; completing it lets the awaiting code
        /// continue.
        /// </summary>
        private UniTaskCompletionSource taskCompletion;

        protected override void Start() {
            confirmButton.AddCallback(Confirm);

            SavesSupportService.CapitalResolveTask
                .Where(t => t != null)
                .Subscribe(Show)
                .AddTo(this);
        }

        void Show(UniTaskCompletionSource taskCompletion) {
            this.taskCompletion = taskCompletion;
            SetUpSlots();
            AnimateShow();
        }

        void SetUpSlots() {
            // The running index pairs slot i with the i-th refund and ends equal to the refund
            // count, which HideRest receives for the slots past it.
            var index = 0;
            foreach (var refund in MetaStateService.Capital.upgradesRefunds) {
                GetOrCreate(currencySlots, index++).SetUp(new MetaCurrency(refund), false);
            }
            HideRest(currencySlots, index);
        }

        void Confirm() {
            Hide();
            taskCompletion.TrySetResult();
        }

        protected override GameObject GetMainParent() {
            return content.gameObject;
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();

            EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
            EnsureArray(currencySlots, out currencySlots);
        }

    }
}
