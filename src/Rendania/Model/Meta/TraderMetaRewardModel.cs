/*
 * Meta reward that unlocks a trader. It shows the trader's name, description and icon, and adds
 * the trader's name to the unlocked traders once.
 */
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trader")]
    public class TraderMetaRewardModel : MetaRewardModel
    {
        public TraderModel trader;

        public override string DisplayName => trader.displayName.Text;
        public override string Description => trader.description.Text;
        public override Sprite Icon => trader.icon;

        protected override void Apply() => Unlock(MetaStateService.Content.traders, trader.Name);
    }
}
