/*
 * Goal that gains one point of progress for each discovered glade whose danger level is at least
 * minDangerLevel. The comparison uses the enum's underlying values.
 */
using Rendania.Buildings;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Goals
{
    [CreateAssetMenu(menuName = "Rendania/Goals/Glade Discovery")]
    public class GladeDiscoveryGoalModel : GoalModel
    {
        [Tooltip("Only glades of at least this danger count")]
        public DangerLevel minDangerLevel;

        public void GladeDiscovered(GoalState state, GladeState glade)
        {
            if (glade.dangerLevel >= minDangerLevel)
                AddProgress(state, 1);
        }
    }
}
