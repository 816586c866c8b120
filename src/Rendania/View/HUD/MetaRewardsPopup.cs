/*
 * Shows a batch of meta rewards requested through the blackboard, one slot each. Each new request
 * refills the slots. It reports on the blackboard when it has shown and when it closes, so other
 * code can wait on it.
 */
using System.Collections.Generic;
using Rendania.Model.Meta;
using Rendania.Model.Sound;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The meta rewards just granted (waiting rewards, a capital upgrade's); tells the blackboard when it shows and closes.
    /// </summary>
    public class MetaRewardsPopup : Popup
    {
        [SerializeField] private List<MetaRewardSlot> rewardsSlots;
        [SerializeField] private Button confirmButton;

        private void Awake()
        {
            // Because the subscription is made in Awake, a request sent before Start still shows.
            BlackboardService.MetaRewardsPopupRequested.Subscribe(Show).AddTo(this);
        }

        protected override void Start()
        {
            base.Start();
            confirmButton.AddCallback(Hide);
        }

        private void Show(MetaRewardModel[] rewards)
        {
            var index = 0;
            foreach (var reward in rewards)
                GetOrCreate(rewardsSlots, index++).Show(reward);
            // The passed index is the reward count, so slots left over from a larger earlier batch
            // go to HideRest.
            HideRest(rewardsSlots, index);
            AnimateShow();
            // This is raised after the slots are filled and the show animation has begun.
            BlackboardService.MetaRewardsPopupShown.OnNext(Unit.Default);
        }

        public override void Hide()
        {
            base.Hide();
            // Because Hide is overridden, every close that goes through Hide, from the confirm
            // button or elsewhere, raises the closed event after the base hide.
            BlackboardService.MetaRewardsPopupClosed.OnNext(Unit.Default);
        }

        protected override SoundModel GetShowSound() => MB.Sounds.MetaRewardUnlock;

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
        }
    }
}
