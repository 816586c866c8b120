using UnityEngine;

namespace Rendania.Model.Meta
{
    // A reward that unlocks a meta perk: it names and shows itself.
    public abstract class PerkMetaRewardModel : MetaRewardModel
    {
        public LocaText displayName;
        public LocaText description;
        public Sprite icon;

        public override string DisplayName => displayName.Text;
        public override string Description => description.Text;
        public override Sprite Icon => icon;

        /// <summary>
        /// Marks every subclass as a perk, so it is applied again whenever the perks are rebuilt.
        /// </summary>
        public override bool IsPerk => true;
    }
}
