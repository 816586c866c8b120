/*
 * Goal that counts discovered glades of at least minDangerLevel, but only while the calendar year
 * is within years.
 */
using Rendania.Buildings;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Goals
{
    [CreateAssetMenu(menuName = "Rendania/Goals/Glade Discovery In Years")]
    public class GladeDiscoveryInYearsGoalModel : GoalModel
    {
        [Tooltip("Only glades of at least this danger count")]
        public DangerLevel minDangerLevel;
        [Tooltip("Glades have to be discovered before this year ends")]
        public int years = 1;

        public override string Description => TryFormat(description.Text, amount, years);

        public void GladeDiscovered(GoalState state, GladeState glade)
        {
            // With years = 2, a glade found in year 1 or 2 counts, and one found in year 3 does
            // not. Both conditions must hold.
            if (glade.dangerLevel >= minDangerLevel && CalendarService.Year <= years)
                AddProgress(state, 1);
        }
    }
}
