using UnityEngine;

namespace Rendania.Model.Goals
{
    // Have the need fulfilled for the amount of villagers at once.
    [CreateAssetMenu(menuName = "Rendania/Goals/Fulfill Needs")]
    public class FulfillNeedsGoalModel : GoalModel
    {
        public NeedModel need;

        /// <summary>
        /// {0} is the required number of villagers, {1} the need's name.
        /// </summary>
        public override string Description => TryFormat(description.Text, amount, need.DisplayName);

        public void OnUpdate(GoalState state)
        {
            // Checked on every update from the current count, not accumulated; the goals debug
            // mode completes it at once.
            if (DebugModes.Goals || ResolveService.GetAmountOfFulfilled(need) >= amount)
                GoalsService.MarkAsCompleted(state);
        }
    }
}
