/*
 * Effect that kills up to amount living villagers chosen at random. Each death is recorded with
 * lossType and the localization key of reason. Subclasses can narrow the candidates by overriding
 * CanBePicked, or change what happens to each victim by overriding Kill.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Villagers Death")]
    public class VillagersDeathEffectModel : EffectModel
    {
        public int              amount = 1;
        public VillagerLossType lossType = VillagerLossType.Death;
        public LocaText         reason;

        public override bool IsPerk => false;
        protected override string FormatedDescription => TryFormat(description.Text, amount);
        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(EffectContextType contextType, int contextId)
        {
            // The list is filtered before it is shuffled, so only villagers that pass CanBePicked
            // can be drawn, and the draw order is random among them.
            var victims = SO.VillagersService.Villagers.Values.Where(CanBePicked).ToList().Shuffle();
            // The loop stops at the smaller of amount and the number of candidates. With amount 3
            // and two candidates, two villagers die. An amount of 0 or less kills no one.
            for (int i = 0; i < amount && i < victims.Count; i++)
            {
                Kill(victims[i], lossType, reason.key, contextType, contextId);
            }
        }

        /// <summary>
        /// The default rule accepts every living villager, so a villager who is already dead is
        /// never killed again.
        /// </summary>
        protected virtual bool CanBePicked(Villager villager) => villager.IsAlive();

        protected virtual void Kill(Villager villager, VillagerLossType type,
            string reason, EffectContextType contextType, int contextId)
        {
            villager.Die(type, reason);
        }

        public override string GetAmountText() => amount.ToString();
        public override int GetIntAmount() => amount;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => Settings.RewardColorVillagers;
        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
