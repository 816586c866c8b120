/*
 * Asset of trade settings: a prompt text and a death-reason text, the traders ranges, and the
 * forcing values, which are a cost of 1, a multiplier of 2 and an arrival progress of 0.95.
 */
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Trade Config")]
    public class TradeConfig : SO
    {
        public LocaText forceArrivalReputationPrompt;

        [Header("Assault")]
        public LocaText villagerDeathReason;

        [Header("Traders")]
        public TradersRange[] ranges;

        [Header("Forcing")]
        public float forceCost = 1f;

        public float forceCostMultiplayer = 2f;
        public float forceArrivalProgress = 0.95f;
    }
}
