/*
 * Searches modifiers by the display name and description of each modifier's effect, both looked up
 * in Settings.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rendania.WorldMap.ConditionsCreator;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class ModifiersSearchBar : BaseSearchBar<ModifierData>
    {
        protected override string GetDisplayName(ModifierData modifier)
            => Settings.GetEffect(modifier.effect).DisplayName;

        protected override string GetDescription(ModifierData modifier) =>
            Settings.GetEffect(modifier.effect).Description;
    }
}
