/*
 * Opens with the groups from the blackboard, one slot each, and passes each slot its index so the
 * slot can ask whether it may be picked. Picking a group hands it to NewcomersService and closes
 * the popup.
 */
using System.Collections.Generic;
using Rendania.Model.State;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    // The newcomers waiting at the settlement's edge: one group is taken in, the others move on.
    public class NewcomersPopup : Popup
    {
        [SerializeField]
        Button closeButton = default;
        [SerializeField]
        List<NewcomersGroupSlot> slots = default;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            GameBlackboardService.OnNewcomersPopupRequested.Subscribe(Show).AddTo(this);
        }

        void Show(List<NewcomersGroup> groups)
        {
            for (int i = 0; i < groups.Count; i++)
            {
                slots.GetOrCreate(i).SetUp(groups[i], i, Pick);
            }

            // groups.Count marks where the unused slots start: 2 groups with 3 slots leaves the
            // third to HideRest.
            slots.HideRest(groups.Count);
            AnimateShow();
        }

        void Pick(NewcomersGroup group)
        {
            NewcomersService.PickGroup(group);
            Hide();
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
