using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Daily Challenge")]
    public class DailyChallengeMetaRewardModel : MetaRewardModel
    {
        public LocaText displayName;
        public LocaText description;
        public Sprite icon;

        public override string DisplayName => displayName.Text;
        public override string Description => description.Text;
        public override Sprite Icon => icon;

        public override bool IsPerk => true;

        protected override void Apply() => MetaStateService.Perks.dailyChallengeEnabled = true;
    }
}
