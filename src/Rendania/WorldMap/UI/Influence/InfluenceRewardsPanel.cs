/*
 * Fills meta currency slots with the player's influence rewards, recalculating them every time the
 * panel is enabled.
 */
using System.Collections.Generic;
using Rendania.View.Popups;
using UnityEngine;

namespace Rendania.WorldMap.UI.Influence
{
    public class InfluenceRewardsPanel : WorldMB
    {
        [SerializeField] private List<MetaCurrencySlot> slots;


        /// <summary>
        /// Runs on every enable, so the rewards reflect the current influence each time the panel
        /// opens.
        /// </summary>
        private void OnEnable()
        {
            SetUp();
        }

        private void SetUp()
        {
            SetUpSlots();
        }

        private void SetUpSlots()
        {
            int i = 0;
            foreach(var reward in InfluencesService.CalculatePlayerRewards())
            {
                // False is passed as SetUp's second argument for every reward.
                this.GetOrCreate(slots, i++).SetUp(reward, false);
            }

            // Passes the number of rewards shown so the leftover slots are hidden.
            this.HideRest(slots, i);
        }

        private void EditorSetUp()
        {
            this.EnsureArray(slots, out slots);
        }
    }
}
