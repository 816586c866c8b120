using UnityEngine;

namespace Rendania.Model.Goals
{
    // Win a game with at least the amount of orders completed in it.
    [CreateAssetMenu(menuName = "Rendania/Goals/Win With Completed Orders")]
    public class WinWithCompletedOrdersGoalModel : WinWithGoalModel
    {
        [Tooltip("Only orders that can be failed count")]
        public bool onlyFailable;

        public void OrderCompleted(GoalState state, bool canBeFailed)
        {
            // With onlyFailable off, every completed order counts; with it on, only orders that
            // can be failed count.
            if (!onlyFailable || canBeFailed)
                state.progress++;
        }
    }
}
