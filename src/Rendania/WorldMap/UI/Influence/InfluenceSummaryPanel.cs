/*
 * Summarises the player's influence. The header shows the total, and there is one slot for each
 * source with its amount. Everything is rebuilt whenever the panel is enabled.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI.Influence
{
    public class InfluenceSummaryPanel : WorldMB
    {
        [SerializeField] private TMP_Text header;
        [SerializeField] private List<InfluenceSummarySlot> slots;


        private void OnEnable()
        {
            SetUp();
        }

        private void SetUp()
        {
            SetUpheader();
            SetUpSlots();
        }

        private void SetUpheader()
        {
            // The header text is localised and gets the player's total influence as its argument.
            header.text = GetText(
                "WorldUI_CycleEnd_InfluenceHeader",
                InfluencesService.GetInfluenceFor(InfluencesService.GetPlayersInfluence())
            );
        }

        private void SetUpSlots()
        {
            int i = 0;
            // One slot per entry in the player's source-to-amount map, in the map's enumeration
            // order.
            foreach(KeyValuePair<InfluenceSource, int> pair in InfluencesService.GetPlayersInfluence().influencesAmounts)
            {
                this.GetOrCreate(slots, i++).SetUp(pair.Key, pair.Value);
            }

            this.HideRest(slots, i);
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(header, out header, "Header");
            this.EnsureArray(slots, out slots);
        }
    }
}
