/*
 * Searches seasonal effects by the display name and description found in Settings under each
 * effect's name.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class SeasonalEffectsSearchBar : BaseSearchBar<SeasonalEffect>
    {
        protected override string GetDisplayName(SeasonalEffect element)
            => Settings.GetSeasonalEffect(element.name).DisplayName;
        protected override string GetDescription(SeasonalEffect element)
            => Settings.GetSeasonalEffect(element.name).Description;
    }
}
