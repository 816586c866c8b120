/*
 * Meta reward that unlocks a race. It shows the race's name, description and icon, and adds the
 * race's name to the unlocked races once.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Race")]
    public class RaceMetaRewardModel : MetaRewardModel
    {
        public RaceModel race;

        public override string DisplayName => race.displayName.Text;
        public override string Description => race.description.Text;
        public override Sprite Icon => race.icon;

        protected override void Apply() => Unlock(MetaStateService.Content.races, race.Name);
    }
}
