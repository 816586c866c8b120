/*
 * Shows one goal's name, description, progress and reward slots, with the claim button visible
 * only while the goal is completed and not yet rewarded. SetUp stores the goal's state, model and
 * claim callback, then refills the visuals. The button is wired in Start and hands the stored
 * state and model back to that callback.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.Goals;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.Goals
{
    // A goal: what it asks, how far it is, its rewards, and the claim of its rewards once it is completed.
    public class GoalSlot : MB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text progressText;
        [SerializeField] private Button claimButton;
        [SerializeField] private List<GoalRewardSlot> rewardsSlots;

        private GoalState state;
        private GoalModel model;
        private Action<GoalState, GoalModel> claimCallback;

        private void Start()
        {
            // The lambda reads the fields at press time, so a slot that a later SetUp reuses
            // claims its new goal.
            claimButton.AddCallback(() => claimCallback(state, model));
        }

        public void SetUp(GoalState state, GoalModel model, Action<GoalState, GoalModel> claimCallback)
        {
            this.state = state;
            this.model = model;
            this.claimCallback = claimCallback;

            nameText.text = model.displayName.Text;
            descText.text = model.Description;
            // For example, a progress of 2.7 with an amount of 5 reads 2/5, because the cast
            // truncates.
            progressText.text = state.completed ? GetText("GameUI_Goals_Completed") : $"{(int)state.progress}/{model.amount}";
            claimButton.SetActive(state.completed && !state.rewarded);
            SetUpRewards();
            SetActive(true);
        }

        private void SetUpRewards()
        {
            var index = 0;
            foreach (var reward in model.rewards)
                rewardsSlots.GetOrCreate(index++).SetUp(reward, state.rewarded);
            rewardsSlots.HideRest(index);
        }
    }
}
