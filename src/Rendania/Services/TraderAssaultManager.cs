/*
 * Resolves a player's assault on a visiting trader. The trader and visit are stored in fields
 * first, because the helpers that build the result read them. One call computes the taken goods,
 * the taken effects not yet flagged in the visit, the villagers killed and the consequence
 * effects. It then applies them, moving goods into village storage and applying effects. Last, it
 * ends the visit in trade state and notifies subscribers.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.State;
using Rendania.Model.Trade;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    public class TraderAssaultManager : Serviceable
    {
        public readonly Subject<TraderModel> traderAssaultedSubject = new Subject<TraderModel>();

        private TradeState State => StateService.Trade;
        private Buildings.Storage Storage => StorageService.GetStorage();

        private TraderModel trader;
        private TraderVisitState visit;
        private TraderAssaultResult result;


        public TraderAssaultResult AssaultTrader(TraderModel trader, TraderVisitState visit)
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(TradeService.IsTraderInTheVillage(), "Can't assault trader, there is none in village!");

            // Set before CreateAssaultResult, since every Calculate helper reads these fields.
            this.trader = trader;
            this.visit = visit;
            result = CreateAssaultResult();
            ApplyResult(result);
            AdjustStateToAssault();
            traderAssaultedSubject.OnNext(trader);

            return result;
        }


        private TraderAssaultResult CreateAssaultResult() => new TraderAssaultResult()
        {
            goods = CalculateStolenGoods(),
            stolenEffects = CalculateStolenEffects(GetEffectsLeft()),
            villagersKilled = CalculateKilledVillagers(),
            consequences = CalculateConsequences()
        };

        /// <summary>
        /// Keeps the keys of visit effects whose flag is false; those are the effects an assault
        /// can take.
        /// </summary>
        private IEnumerable<string> GetEffectsLeft() => visit.effects.Where(e => !e.Value).Select(e => e.Key);

        private List<Good> CalculateStolenGoods()
        {
            // Count is the trader's share of all goods, capped by goods still in stock: 10 goods
            // with 6 in stock at 0.5 give min(6, 5) = 5, chosen at random.
            var n = Mathf.Min(visit.goods.Count(g => g.amount > 0), Mathf.RoundToInt(visit.goods.Length * trader.percentageOfStolenGoods));
            return visit.goods.Where(g => g.amount > 0)
                .ToList()
                .ShuffleToNew()
                .Take(n)
                .ToList();
        }

        private List<EffectModel> CalculateStolenEffects(IEnumerable<string> effectsLeft)
        {
            // Same share rule for effects: 4 remaining at 0.5 give 2, picked at random from the
            // shuffled list.
            var n = Mathf.Min(effectsLeft.Count(), Mathf.RoundToInt(effectsLeft.Count() * trader.percentageOfStolenEffects));
            return effectsLeft.Select(e => Settings.GetEffect(e))
                .ToList()
                .ShuffleToNew()
                .Take(n)
                .ToList();
        }

        private int CalculateKilledVillagers()
        {
            if (EffectsService.AreTraderAttackPenaltiesBlocked())
                return 0;

            // Random count from the trader's range, capped so it never exceeds the village's
            // current population.
            return Mathf.Min(VillagersService.VillagerCount, trader.villagersKilledInAssault.Random());
        }

        private List<EffectModel> CalculateConsequences() => trader
            .assaultEffects
            .Concat(StateService.Effects.traderAssaultExtraConsequence.Select(Settings.GetEffect))
            .ToList();

        private void ApplyResult(TraderAssaultResult result)
        {
            foreach (var good in result.goods)
                Storage.Store(good);
            foreach (var effect in result.stolenEffects)
                effect.Apply(EffectContextType.None);
            VillagersService.KillVillagers(result.villagersKilled, VillagerLossType.Death, Biome.trade.villagerDeathReason.key);
            foreach (var consequence in result.consequences)
                consequence.Apply(EffectContextType.None);
        }

        private void AdjustStateToAssault()
        {
            // The departure time is set to now and the visit is cleared, which ends the trader's
            // stay; the trader's name is kept in the assaulted list.
            State.lastDeparture = GameTime;
            State.assaultedTraders.Add(trader.Name);
            State.visit = null;
        }
    }
}
