/*
 * It shows the amount followed by the good's name, for example "5" plus the good's name. When
 * applied, it adds this reward's own name to the embark goods list, so the entry keeps its amount
 * and costRange.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    // Makes goods available among the embark bonuses.
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Embark Good")]
    public class EmbarkGoodMetaRewardModel : MetaRewardModel
    {
        public GoodRef good;
        [Tooltip("Min & max price in preparation points")]
        public Vector2Int costRange;

        public override string DisplayName => $"{good.amount} {good.DisplayName}";
        public override string Description => good.good.Description;
        public override Sprite Icon => good.Icon;

        protected override void Apply() => Unlock(MetaStateService.Content.embarkGoodsMetaRewards, Name);
    }
}
