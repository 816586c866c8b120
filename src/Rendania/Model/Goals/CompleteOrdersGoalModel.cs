/*
 * Goal that gains one point of progress per completed order. When onlyFailable is set, orders that
 * cannot be failed add nothing.
 */
using UnityEngine;

namespace Rendania.Model.Goals
{
    [CreateAssetMenu(menuName = "Rendania/Goals/Complete Orders")]
    public class CompleteOrdersGoalModel : GoalModel
    {
        [Tooltip("Only orders that can be failed count")]
        public bool onlyFailable;

        public void OrderCompleted(GoalState state, bool canBeFailed)
        {
            if (!onlyFailable || canBeFailed)
                AddProgress(state, 1);
        }
    }
}
