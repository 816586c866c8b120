/*
 * Meta reward that unlocks a building. It shows the building's name, description and icon. When
 * applied, it adds the building's name to the unlocked buildings, without adding a duplicate.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Building")]
    public class BuildingMetaRewardModel : MetaRewardModel
    {
        public BuildingModel building;

        public override string DisplayName => building.displayName.Text;
        public override string Description => building.Description;
        public override Sprite Icon => building.icon;

        protected override void Apply() => Unlock(MetaStateService.Content.buildings, building.Name);
    }
}
