using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Goals
{
    // Gain the amount of reputation from the villagers' resolve.
    [CreateAssetMenu(menuName = "Rendania/Goals/Resolve Reputation")]
    public class ResolveReputationGoalModel : GoalModel
    {
        public void ReputationGained(GoalState state, ReputationChange change)
        {
            // Only reputation from resolve counts; reputation from any other source leaves the
            // progress untouched.
            if (change.source == ReputationChangeSource.Resolve)
                AddProgress(state, change.amount);
        }
    }
}
