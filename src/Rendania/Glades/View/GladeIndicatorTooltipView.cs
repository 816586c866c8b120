/*
 * Fills one slot per distinct relic name, then one per distinct reward name. Each slot gets the
 * display name, icon, a color and how many share that name, and any leftover slots are hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Glades.View
{
    // Lists what a glade holds: its relics and its rewards, each with how many of them there are.
    public class GladeIndicatorTooltipView : GameMB
    {
        [SerializeField] private List<GladeIndicatorSlot> slots;


        public void SetUp(GladeState glade)
        {
            int index = 0;

            // GroupBy keeps the order in which names are first seen, so relics named A, B, A give
            // slot A with count 2, then slot B with count 1.
            foreach (var relics in glade.relics.GroupBy(r => r.name))
            {
                var relic = Settings.GetRelic(relics.Key);
                GetOrCreate(slots, index++).SetUp(relic.displayName.Text, relic.icon, GetColorFor(relic), relics.Count());
            }

            foreach (var rewards in glade.rewards.GroupBy(r => r.name))
            {
                var reward = Settings.GetBuilding(rewards.Key);
                GetOrCreate(slots, index++).SetUp(reward.displayName.Text, reward.icon, Settings.RewardGladeColor, rewards.Count());
            }

            HideRest(slots, index);
        }


        /// <summary>
        /// A dangerous relic takes the dangerous color even when it is also negative. A relic that
        /// is neither uses the reward color.
        /// </summary>
        private Color GetColorFor(Buildings.RelicModel relic)
        {
            if (relic.IsDangerous) return Settings.DangerousThreatGladeColor;
            if (relic.IsNegative) return Settings.ThreatGladeColor;
            return Settings.RewardGladeColor;
        }
    }
}
