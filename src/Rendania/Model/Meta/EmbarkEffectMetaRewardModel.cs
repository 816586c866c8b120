/*
 * It takes its text and icon from the effect. When applied, it adds this reward's own name, not
 * the effect's name, to the embark effect list, so lookups of that list get back this reward and
 * its costRange.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    // Makes an effect available among the embark bonuses.
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Embark Effect")]
    public class EmbarkEffectMetaRewardModel : MetaRewardModel
    {
        public EffectModel effect;
        [Tooltip("Min & max price in preparation points")]
        public Vector2Int costRange;

        public override string DisplayName => effect.DisplayName;
        public override string Description => effect.Description;
        public override Sprite Icon => effect.GetIcon();

        protected override void Apply() => Unlock(MetaStateService.Content.embarkEffectsMetaRewards, Name);
    }
}
