using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Goals
{
    // Win a game with at least the amount of reputation gained from the villagers' resolve.
    [CreateAssetMenu(menuName = "Rendania/Goals/Win With Resolve")]
    public class WinGamesWithResolveGoalModel : WinWithGoalModel
    {
        public void ReputationGained(GoalState state, ReputationChange change)
        {
            // Added directly rather than through AddProgress, because completion is checked only
            // when the game is won.
            if (change.source == ReputationChangeSource.Resolve)
                state.progress += change.amount;
        }
    }
}
