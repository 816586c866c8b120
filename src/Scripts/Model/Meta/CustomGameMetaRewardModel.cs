using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Custom Game")]
    public class CustomGameMetaRewardModel : MetaRewardModel
    {
        public LocaText displayName;
        public LocaText description;
        public Sprite icon;

        public override string DisplayName => displayName.Text;
        public override string Description => description.Text;
        public override Sprite Icon => icon;

        public override bool IsPerk => true;

        protected override void Apply() => MetaStateService.Perks.customGameEnabled = true;
    }
}
