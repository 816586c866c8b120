using System.Collections.Generic;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    /// <summary>
    /// The goals completed since the player last saw them, with the meta rewards they gave;
    /// once shown they are marked as shown.
    /// </summary>
    public class GameProgressionPanel : GameMB
    {
        [SerializeField] List<GoalProgressionSlot> goalsSlots = new List<GoalProgressionSlot>();
        [SerializeField] List<MetaRewardProgressionSlot> rewardsSlots = new List<MetaRewardProgressionSlot>();

        public void SetUp()
        {
            var goalsIndex = 0;
            var rewardsIndex = 0;

            foreach (var name in GameServices.GameGoalsService.GetUnshownCompletedGoals())
            {
                var goal = Settings.GetGoal(name);
                // The rewards of all goals fill one flat list, one goal after another, so goal
                // slot i does not line up with reward slot i.
                GetOrCreate(goalsSlots, goalsIndex++).Show(goal);

                foreach (var reward in goal.rewards)
                    GetOrCreate(rewardsSlots, rewardsIndex++).Show(reward);
            }

            // Goals are marked as shown as soon as they are listed, so a later SetUp lists only
            // goals completed after this one.
            GameServices.GameGoalsService.MarkGoalsAsShown();
            HideRest(goalsSlots, goalsIndex);
            HideRest(rewardsSlots, rewardsIndex);
            // The panel stays visible only if at least one goal had not been shown yet.
            SetActive(goalsIndex > 0);
        }
    }
}
