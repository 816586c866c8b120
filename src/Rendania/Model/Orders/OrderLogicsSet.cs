/*
 * One selectable variant of an order: its difficulty, its objective logics, and optionally its own
 * rewards that replace the order's defaults.
 */
using System;
using Sirenix.Serialization;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class OrderLogicsSet
    {
        [Space]
        public OrderDifficulty difficulty = default;
        [OdinSerialize]
        public OrderLogic[] logics = default;
        public bool overrideRewards = default;
        [AllowedNull]
        public EffectModel[] rewards = default;
    }
}
