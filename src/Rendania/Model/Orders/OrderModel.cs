/*
 * Asset describing an order: its name, tiers, failure settings, objective variants and rewards. A
 * live OrderState stores only a set index. The GetLogics and GetRewards overloads resolve that
 * index against logicsSets, so the index must stay within the array.
 */
using System;
using System.Linq;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.WorldMap;
using Sirenix.Serialization;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [CreateAssetMenu(menuName = "Order")]
    public class OrderModel : SO, IPreviewableModel, IModel
    {
        public const string GeneralTab = "General";
        public const string LogicsTab = "Logics";
        public const string RewardsTab = "Rewards";
        public const string TutorialTab = "Tutorial";
        public LocaText displayName = default;
        public ModelTag[] usabilityTags = default;
        public OrderTierModel[] tiers = default;
        public bool isActive = true;
        public BiomeModel[] excludeOnBiomes = default;
        [AllowedNull]
        public WikiTopic tutorialTopicStarted = default;
        [AllowedNull]
        public WikiTopic tutorialTopicCompleted = default;
        public bool canBeFailed = default;
        public float timeToFail = default;
        [NonSerialized, OdinSerialize]
        public OrderLogicsSet[] logicsSets = default;
        [AllowedNull]
        public OrderModel unlockAfter = default;
        public EffectModel[] rewards = default;
        public EffectModel reputationReward = default;

        Sprite IPreviewableModel.Icon => GetIcon();
        bool IModel.IsActive => isActive;
        private string NewName { get => Name; set => Rename(value); }

        /// <summary>
        /// Returns the icon of the first logic in the first set, or null when there are no sets,
        /// the first set is null, or that set has no logics.
        /// </summary>
        public Sprite GetIcon()
        {
            if (logicsSets == null
                || logicsSets.Length == 0
                || logicsSets[0] == null
                || logicsSets[0].logics.Length == 0)
                return null;

            return logicsSets[0].logics[0].Icon;
        }

        /// <summary>
        /// True only if every reward can be drawn; an empty rewards array yields true.
        /// </summary>
        public bool IsUnlocked() => rewards.All(r => r.CanBeDrawn());

        public OrderLogic[] GetLogics(OrderState order)
            => GetLogics(order.setIndex);

        public OrderLogic[] GetLogics(int setIndex)
            => logicsSets[setIndex].logics;

        public EffectModel[] GetRewards(OrderState order)
            => GetRewards(order.setIndex);

        /// <summary>
        /// Set rewards win only when overrideRewards is on; otherwise the order-level rewards apply
        /// even if the set lists its own.
        /// </summary>
        public EffectModel[] GetRewards(int setIndex)
        {
            if (!logicsSets[setIndex].overrideRewards)
                return rewards;

            return logicsSets[setIndex].rewards;
        }
    }
}
