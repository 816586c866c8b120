using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Goals
{
    // Win a game with at least the amount of reputation gained from the villagers' resolve.
    [CreateAssetMenu(menuName = "Rendania/Goals/Win With Resolve")]
    public class WinGamesWithResolveGoalModel : GoalModel
    {
        public void ReputationGained(GoalState state, ReputationChange change)
        {
            if (change.source == ReputationChangeSource.Resolve)
                state.progress += change.amount;
        }

        public override void GameFinished(GoalState state, bool hasWon)
        {
            if (hasWon && state.progress >= amount)
                GoalsService.MarkAsCompleted(state);

            state.progress = 0;
        }
    }
}
