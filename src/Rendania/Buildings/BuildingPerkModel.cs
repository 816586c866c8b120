using Rendania.Model;
using Rendania.Model.Effects;
using UnityEngine;

namespace Rendania.Buildings
{
    // One of the perks to pick from when a building is upgraded: an effect applied to that building.
    [CreateAssetMenu(menuName = "Building/Perk")]
    public class BuildingPerkModel : SO
    {
        public EffectModel effect;

        /// <summary>
        /// Name, icon, amount and texts all come from the wrapped effect.
        /// </summary>
        public string DisplayName => effect.DisplayName;

        public Sprite GetIcon() => effect.GetIcon();

        public string GetAmountText() => effect.GetAmountText();

        public string GetDescription(UpgradableBuilding building) => effect.Description;

        public string GetTooltipFootnote() => effect.GetTooltipFootnote();

        /// <summary>
        /// The effect applies in the building context, keyed by this building's id.
        /// </summary>
        public void Apply(UpgradableBuilding building) => effect.Apply(EffectContextType.Building, building.Id);
    }
}
