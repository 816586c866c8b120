/*
 * Holds the list of goal states, starting empty.
 */
using System.Collections.Generic;
using Rendania.Model.Goals;

namespace Rendania.Model.State
{
    public class MetaGoalsState
    {
        public List<GoalState> goals = new List<GoalState>();
    }
}
