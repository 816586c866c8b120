/*
 * Meta reward that unlocks an effect. It takes its name, description and icon from the effect.
 * When applied, it adds the effect's name to the unlocked effects once.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Effect")]
    public class EffectMetaRewardModel : MetaRewardModel
    {
        public EffectModel effect;

        public override string DisplayName => effect.DisplayName;
        public override string Description => effect.Description;
        public override Sprite Icon => effect.GetIcon();

        protected override void Apply() => Unlock(MetaStateService.Content.effects, effect.Name);
    }
}
