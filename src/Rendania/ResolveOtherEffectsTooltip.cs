using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania
{
    /// <summary>
    /// Lists the resolve effects of a race that are counted as "other" (positive or negative ones),
    /// each with the resolve it gives and the amount of villagers it affects.
    /// </summary>
    public class ResolveOtherEffectsTooltip : GameMB
    {
        [SerializeField] private TMP_Text headerText;
        [SerializeField] private List<TMP_Text> effectsTexts = new List<TMP_Text>();
        [SerializeField] private List<TMP_Text> impactTexts = new List<TMP_Text>();

        private RaceModel race;

        public void Show(RaceModel race, bool positive)
        {
            this.race = race;

            headerText.text = RichTextService.GetFormatedCounter(ResolveService.GetOthersImpact(race.Name, positive));

            var index = 0;
            // Only effects that ShouldDisplayAsOther counts for this sign are listed. pair.Value
            // is shown as the xN villager count.
            foreach (var pair in ResolveService.Effects[race.Name].Where(e => ResolveService.ShouldDisplayAsOther(e.Key, e.Value, positive)))
            {
                GetOrCreate(effectsTexts, index).text = pair.Key.displayName.Text;
                // index grows only on the second call, so both lists fill the same row.
                GetOrCreate(impactTexts, index++).text = $"{RichTextService.GetFormatedCounter(pair.Key.resolve)} (x{pair.Value})";
            }

            // Rows left from an earlier, longer list are hidden.
            HideRest(effectsTexts, index);
            HideRest(impactTexts, index);
            SetActive(true);
        }

        public void Hide(RaceModel race)
        {
            // A hide for another race is ignored, so the tooltip of the race now shown stays up.
            if (this.race != race)
                return;

            this.race = null;
            SetActive(false);
        }
    }
}
