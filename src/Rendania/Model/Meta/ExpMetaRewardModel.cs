/*
 * Meta reward that adds a fixed amount of experience to the pending experience. Its text and icon
 * come from the experience good set in the meta config.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Exp")]
    public class ExpMetaRewardModel : MetaRewardModel
    {
        public int amount;

        GoodModel ExpGood => Settings.metaConfig.expGood;

        public override string DisplayName => $"{amount} {ExpGood.displayName.Text}";
        public override string Description => ExpGood.Description;
        public override Sprite Icon => ExpGood.icon;

        // Experience is granted once and is never kept among the active rewards.
        public override void Consume() => Apply();

        /// <summary>
        /// Repeated grants add up. Two grants of 50 raise expToGrant by 100.
        /// </summary>
        protected override void Apply() => MetaStateService.Rewards.expToGrant += amount;
    }
}
