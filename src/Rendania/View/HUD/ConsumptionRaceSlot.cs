using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    // A race in the consumption control: a toggle for each of its needs that can be forbidden, with the resolve
    // that the need (or the ban on it) gives the race now.
    public class ConsumptionRaceSlot : GameMB
    {
        [SerializeField]
        TMP_Text nameText = default;
        [SerializeField]
        List<ConsumptionToggle> needsToggles = default;

        public void SetUp(RaceModel race)
        {
            // Rebuilt on every SetUp, so a reused slot drops the needs of a previous race.
            nameText.text = race.pluralName.Text;

            var index = 0;
            // Only needs that can be prohibited get a toggle.
            foreach (var need in race.needs.Where(n => n.canBeProhibited))
            {
                needsToggles.GetOrCreate(index++).SetUp(
                    () => $"{need.DisplayName} {RichTextService.GetFormatedCounter(NeedsService.GetCurrentResolveImpact(race, need))}",
                    NeedsService.IsPermited(race, need),
                    isOn => NeedsService.SetPermision(race, need, isOn));
            }

            needsToggles.HideRest(index);
        }
    }
}
