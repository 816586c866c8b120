/*
 * Asset of tooltip timings, grouped by where the tooltips appear, plus the grass field's text and
 * delay and a TooltipSettings block for global settings. Most delays have no initializer and stay
 * 0 until they are set in the asset. The natural resource and deposit delays default to 1, and the
 * capital upgrade and structure delays default to 0.1.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Tooltips")]
    public class TooltipsConfig : SO
    {
        [Header("Default")]
        public float defaultDelay;

        [Header("Buildings")]
        public float buildingDelay;
        public float buildingConstructionDelay;
        public float buildingRemovalDelay;
        public float buildingUI;

        [Header("Map")]
        public float gladeIndicatorDelay;
        public float naturalResourceDelay = 1f;
        public float resourceDepositDelay = 1f;

        [Header("Fields")]
        public FieldTooltipConfig grassConfig;

        [Header("Common")]
        public float goodsDelay;
        public float goodsMenuDelay;
        public float rewardDelay;
        public float metaRewardDelay;
        public float modelTooltipDelay;

        [Header("HUD")]
        public float harvestSlotDelay;

        [Header("Race & Resolve")]
        public float raceNeedDelay;
        public float raceResolveDelay;
        public float raceSlotDelay;
        public float resolveEffectDelay;

        [Header("World Map")]
        public float capitalUpgradeDelay = 0.1f;

        [Header("Capital")]
        public float capitalStructureDelay = 0.1f;

        [Header("Global settings")]
        public TooltipSettings globalSettings;
    }

    /// <summary>
    /// Header and description text for a field tooltip, with its own delay.
    /// </summary>
    [Serializable]
    public class FieldTooltipConfig
    {
        public LocaText header;
        public LocaText description;
        public float delay;
    }
}
