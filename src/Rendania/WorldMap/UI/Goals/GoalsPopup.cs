/*
 * Lists the player's goals, filtered by the picked category tab, and passes a claim on to
 * GoalsService. Showing rebuilds the tabs, picks the first one and fills the goal slots. Picking a
 * tab or claiming a goal refills the slots from the current goal states, and the category field
 * decides which goals are kept. Closing is announced on the blackboard after the popup hides.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.Goals
{
    // The meta goals, all or those of one category, with their progress and rewards; a completed goal's rewards are
    // claimed here. Opened from the capital on the world map and from the game's menu.
    public class GoalsPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private List<GoalsCategorySlot> categoriesSlots;
        [SerializeField] private List<GoalSlot> goalsSlots;

        private LabelModel category;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            // The subscription waits until the meta controller is ready and ends with this object;
            // each request carries whether to play the show animation.
            CallWhenMetaControllerReady(() => BlackboardService.GoalsPopupRequested.Subscribe(Show).AddTo(this));
        }

        private void Show(bool playShowAnim)
        {
            SetUpCategories();
            // Slot 0 always holds the null label that SetUpCategories puts first, so every show
            // opens on the unfiltered list.
            PickCategory(categoriesSlots[0]);
            AnimateShow(playShowAnim);
        }

        private void SetUpCategories()
        {
            var index = 0;
            // The leading null gives the tab with no category; the tabs after it are the distinct
            // non-null labels found among the goal settings.
            foreach (var label in new LabelModel[] { null }.Concat(Settings.goals.Select(g => g.label).Where(l => l != null).Distinct()))
                categoriesSlots.GetOrCreate(index++).SetUp(label, PickCategory);
            categoriesSlots.HideRest(index);
        }

        private void PickCategory(GoalsCategorySlot slot)
        {
            category = slot.GetCategory();
            foreach (var other in categoriesSlots)
                other.Unpick();
            slot.Pick();
            SetUpGoals();
        }

        private void SetUpGoals()
        {
            var index = 0;
            foreach (var state in MetaStateService.Goals.goals.Where(IsInCategory))
                goalsSlots.GetOrCreate(index++).SetUp(state, Settings.GetGoal(state.model), Claim);
            goalsSlots.HideRest(index);
        }

        private bool IsInCategory(GoalState state)
        {
            var model = Settings.GetGoal(state.model);
            // Legacy goals are never listed. With a null category every other goal is listed;
            // otherwise only those whose model label equals the picked one are.
            return !state.isLegacy && (category == null || model.label == category);
        }

        private void Claim(GoalState state, GoalModel model)
        {
            GoalsService.RewardGoal(state, model);
            // Refills every slot after the reward, so the list shows the goals' states as they now
            // stand.
            SetUpGoals();
        }

        public override void Hide()
        {
            base.Hide();
            BlackboardService.GoalsPopupClosed.OnNext(Unit.Default);
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
