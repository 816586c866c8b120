using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.Meta
{
    /// <summary>
    /// A meta progression reward. Apply must be repeatable, because Restore runs it again for
    /// rewards that are already active.
    /// </summary>
    public abstract class MetaRewardModel : SO
    {
        public LabelModel label;

        public abstract string DisplayName { get; }
        public abstract string Description { get; }
        public abstract Sprite Icon { get; }

        // Rewards that change the meta perks; they are applied again whenever the perks are rebuilt.
        public virtual bool IsPerk => false;

        // Granted later, with the rest of the rewards waiting in the meta state.
        public void MarkForConsumption() => MetaStateService.Rewards.rewardsToGrant.Add(Name);

        public virtual void Consume()
        {
            // Checked first so a reward consumed twice is still listed only once among the active
            // rewards.
            if (!MetaStateService.Rewards.activeRewards.Contains(Name))
                MetaStateService.Rewards.activeRewards.Add(Name);

            Apply();
        }

        // Applies an already active reward again, e.g. after the meta perks were rebuilt.
        public void Restore() => Apply();

        protected abstract void Apply();

        /// <summary>
        /// Adds the name only once, so the content lists get no duplicates from here.
        /// </summary>
        protected static void Unlock(List<string> content, string name)
        {
            if (!content.Contains(name))
                content.Add(name);
        }
    }
}
