/*
 * Builds the end-of-game score breakdown as a list of labelled entries. Each entry is priced from
 * a ChallengeScoreSource in the challenge config and scaled by the current difficulty's score
 * multiplier. GetScore starts a fresh list and calls the Add steps in a fixed order, which is also
 * the order GameScorePanel displays them in. Counted sources use the overload that skips zero or
 * negative amounts and appends the amount to the label. Flat bonuses and tiered sources use the
 * other overload; each tiered step awards at most one tier and passes its threshold into the
 * tooltip format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class ScoreCalculator : Rendania.Services.Serviceable
    {
        private ChallengeConfig Config => Settings.challengeConfig;

        private List<ScoreData> scores;


        /// <summary>
        /// Each call replaces the list, so entries from an earlier call are not carried over.
        /// </summary>
        public List<ScoreData> GetScore()
        {
            scores = new();

            AddWinScore();
            AddReputationScore();
            AddImpatienceLeftScore();
            AddOrdersScore();
            AddGladesScore();

            AddNoVillagerDiedScore();
            AddNoVillagerLeftScore();

            AddMaxImpatienceScore();

            AddYearsScore();
            AddPopulationScore();

            AddCurrencyScore();

            return scores;
        }


        private void AddWinScore()
        {
            if (HasWon())
                Add(Config.winScore);
        }

        private void AddReputationScore()
        {
            // The reputation value is truncated to int, so 7.8 reputation counts as 7.
            Add(Config.perReputationScore, (int)ReputationService.Reputation.Value);
        }

        private void AddImpatienceLeftScore()
        {
            // Impatience left is the penalty needed to lose minus the current penalty, truncated.
            // With none left, the amount is zero or below and no entry is added.
            Add(Config.perImpatienceLeftScore, (int)GetReputationPenaltyLeft());
        }

        private void AddOrdersScore()
        {
            Add(Config.perOrderCompletedScore, OrdersService.CountCompletedOrders());
        }

        private void AddGladesScore()
        {
            // Each resolved relic ID is looked up in settings. Non-dangerous relics score at the
            // regular rate, and the Dangerous and Forbidden danger levels each have their own
            // rate.
            Add(Config.perRegularEventSolvedScore, StateService.Stats.relicsResolved.Count(r => !Settings.GetRelic(r).IsDangerous));
            Add(Config.perDangerousEventSolvedScore,
                StateService.Stats.relicsResolved.Count(r => Settings.GetRelic(r).dangerLevel == DangerLevel.Dangerous));
            Add(Config.perForbiddenEventSolvedScore,
                StateService.Stats.relicsResolved.Count(r => Settings.GetRelic(r).dangerLevel == DangerLevel.Forbidden));
        }

        private void AddNoVillagerLeftScore()
        {
            if (StateService.Stats.leftVillagers == 0)
                Add(Config.noVillagerLeftScore);
        }

        private void AddNoVillagerDiedScore()
        {
            if (StateService.Stats.deadVillagers == 0)
                Add(Config.noVillagerDiedScore);
        }

        /// <summary>
        /// Tiers are checked in order, and the first threshold above the peak penalty is awarded.
        /// For example, with thresholds 3, 6 and 9, a peak of 4 earns T2 and a peak of 9 or more
        /// earns nothing.
        /// </summary>
        private void AddMaxImpatienceScore()
        {
            if(StateService.Stats.maxReputationPenalty < Config.maxImpatienceForT1)
                Add(Config.maxImpatienceT1Score, tooltipArg: Config.maxImpatienceForT1.ToString());
            else if(StateService.Stats.maxReputationPenalty < Config.maxImpatienceForT2)
                Add(Config.maxImpatienceT2Score, tooltipArg: Config.maxImpatienceForT2.ToString());
            else if(StateService.Stats.maxReputationPenalty < Config.maxImpatienceForT3)
                Add(Config.maxImpatienceT3Score, tooltipArg: Config.maxImpatienceForT3.ToString());
        }
        
        /// <summary>
        /// The same first-match rule applies to the current year, with four tiers; a year at or
        /// past yearsForT4 adds no entry.
        /// </summary>
        private void AddYearsScore()
        {
            if(CalendarService.Year < Config.yearsForT1)
                Add(Config.yearsT1Score, tooltipArg: Config.yearsForT1.ToString());
            else if(CalendarService.Year < Config.yearsForT2)
                Add(Config.yearsT2Score, tooltipArg: Config.yearsForT2.ToString());
            else if(CalendarService.Year < Config.yearsForT3)
                Add(Config.yearsT3Score, tooltipArg: Config.yearsForT3.ToString());
            else if(CalendarService.Year < Config.yearsForT4)
                Add(Config.yearsT4Score, tooltipArg: Config.yearsForT4.ToString());
        }

        /// <summary>
        /// Here a tier is met when the count reaches its threshold, checked from T1 down. For
        /// example, with thresholds 50, 30 and 15, a count of 40 earns T2 and a count of 10 earns
        /// nothing.
        /// </summary>
        private void AddPopulationScore()
        {
            if(VillagersService.VillagerCount >= Config.populationForT1)
                Add(Config.populationT1Score, tooltipArg: Config.populationForT1.ToString());
            else if(VillagersService.VillagerCount >= Config.populationForT2)
                Add(Config.populationT2Score, tooltipArg: Config.populationForT2.ToString());
            else if(VillagersService.VillagerCount >= Config.populationForT3)
                Add(Config.populationT3Score, tooltipArg: Config.populationForT3.ToString());
        }
        
        /// <summary>
        /// Currency is the stored amount of the trade currency good, scored with the same
        /// reach-the-threshold rule as population.
        /// </summary>
        private void AddCurrencyScore()
        {
            if(GetCurrencyAmount() >= Config.currencyForT1)
                Add(Config.currencyT1Score, tooltipArg: Config.currencyForT1.ToString());
            else if(GetCurrencyAmount() >= Config.currencyForT2)
                Add(Config.currencyT2Score, tooltipArg: Config.currencyForT2.ToString());
            else if(GetCurrencyAmount() >= Config.currencyForT3)
                Add(Config.currencyT3Score, tooltipArg: Config.currencyForT3.ToString());
        }


        private bool HasWon() => StateService.GameObjectives.hasWon;

        private float GetReputationPenaltyLeft() => ReputationService.GetReputationPenaltyToLoose() - ReputationService.ReputationPenalty.Value;

        private int GetCurrencyAmount() => StorageService.GetAmount(Settings.tradeCurrency.Name);


        /// <summary>
        /// Flat entry: amount stays 0, and points are basePoints times the multiplier, rounded.
        /// </summary>
        private void Add(ChallengeScoreSource source, string tooltipArg = null)
        {
            var data = new ScoreData { label = source.label.Text, tooltip = GetTooltipText(source, tooltipArg), points = GetFullPoints(source.basePoints) };
            scores.Add(data);
        }

        /// <summary>
        /// Example: basePoints 5, amount 3 and multiplier 1.5 give 22.5, which RoundToInt takes to
        /// 22 under Unity's round-half-to-even, with a label ending in (3).
        /// </summary>
        private void Add(ChallengeScoreSource source, int amount, string tooltipArg = null)
        {
            if (amount <= 0)
                return;
            var data = new ScoreData { label = $"{source.label.Text} ({amount})", tooltip = GetTooltipText(source, tooltipArg),
                points = GetFullPoints(source.basePoints * amount), amount = amount };
            scores.Add(data);
        }

        /// <summary>
        /// With an argument, the tooltip text is treated as a format string and its {0} placeholder
        /// receives the tier threshold.
        /// </summary>
        private static string GetTooltipText(ChallengeScoreSource source, string tooltipArg)
        {
            if(tooltipArg == null)
                return source.tooltip.Text;
            else
                return string.Format(source.tooltip.Text, tooltipArg);
        }

        private int GetFullPoints(int amount)
            => Mathf.RoundToInt(amount * BiomeService.Difficulty.scoreMultiplier);
    }

    /// <summary>
    /// One breakdown row. Points are already multiplied, and amount is the count for counted
    /// sources and 0 for flat ones.
    /// </summary>
    [Serializable]
    public class ScoreData
    {
        public string label;
        public string tooltip;
        public int points;
        public int amount;
    }
}
