/*
 * Recomputes, once per second after the game is ready, which hub tier each hearth qualifies for,
 * and keeps the global tier effects in step with it. Each slow update first refreshes every
 * house's hearth-range flag, evicting residents when the flag flips. It then picks a tier for each
 * hearth, starting from the highest unlocked tier and lowering it through population, institution
 * and decoration checks; a hearth whose fire is out gets null. UpdateHubsTier compares that result
 * with the stored hubIndex, applies or removes the effects of every tier crossed, and raises a
 * level-up or level-down event. Removing a hearth drops it to -1 at once, and finishing a house
 * checks its range immediately.
 */
using Rendania.Buildings;
using Rendania.Model.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Controller.Buildings
{
    public class HubsController : GameMB
    {
        protected override float SlowUpdateInterval => 1f;

        private void Start()
        {
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            PrepareForEvents();
            SetUpSlowUpdate(SlowUpdate);
        }

        private void PrepareForEvents()
        {
            GameBlackboardService.HearthRemoved
                .Subscribe((h) => UpdateHubsTier(h, null))
                .AddTo(this);

            GameBlackboardService.HouseFinished
                .Subscribe(UpdateHouseRangeStatus)
                .AddTo(this);
        }

        private void SlowUpdate()
        {
            UpdateHearthsRange();
            UpdateHubs();
        }

        private void UpdateHearthsRange()
        {
            foreach (var house in BuildingsService.Houses.Values)
                UpdateHouseRangeStatus(house);
        }

        private static void UpdateHouseRangeStatus(House house)
        {
            var isInRange = HousingService.IsInHearthRange(house);

            // Any change of range status, into or out of range, evicts every resident; walking
            // from the last index down keeps the remaining indices valid if Leave shrinks the
            // list.
            if (house.state.inHearthRange != isInRange)
                for (int i = house.state.residents.Count - 1; i >= 0; i--)
                    house.Leave(house.state.residents[i]);

            // The new flag is stored only after eviction, so the next check compares against this
            // value.
            house.state.inHearthRange = isInRange;
        }

        private void UpdateHubs()
        {
            foreach (var hearth in BuildingsService.Hearths.Values)
                UpdateHubsTier(hearth, GetHubTierFor(hearth));
        }

        private void UpdateHubsTier(Hearth hearth, HubTier best)
        {
            // A null tier maps to -1, meaning no hub tier; for example, a stored index of 3 and a
            // best index of 1 takes the first branch and removes the effects of tiers 3 and 2.
            var bestIndex = best == null ? -1 : best.index;

            if (hearth.state.hubIndex > bestIndex)
            {
                RemoveEffects(hearth.state.hubIndex, bestIndex);
                hearth.state.hubIndex = bestIndex;
                GameBlackboardService.OnHubLeveledDown.OnNext(hearth);
            }
            else if (hearth.state.hubIndex < bestIndex)
            {
                AddEffects(hearth.state.hubIndex, bestIndex);
                hearth.state.hubIndex = bestIndex;
                GameBlackboardService.OnHubLeveledUp.OnNext(hearth);
            }
        }

        private void RemoveEffects(int currentIndex, int targetIndex)
        {
            // Removes tiers from currentIndex down to targetIndex + 1, so the effect of the target
            // tier itself stays applied; effects are cumulative over every tier at or below
            // hubIndex.
            for (int i = currentIndex; i > targetIndex; i--)
                Settings.hubsTiers[i].effect.Remove(EffectContextType.None);
        }

        private void AddEffects(int currentIndex, int targetIndex)
        {
            // Applies tiers currentIndex + 1 through targetIndex; going from -1 to 2 applies the
            // effects of tiers 0, 1 and 2 in that order.
            for (int i = currentIndex + 1; i <= targetIndex; i++)
                Settings.hubsTiers[i].effect.Apply(EffectContextType.None);
        }

        private HubTier GetHubTierFor(Hearth hearth)
        {
            // With the fire out the result is null, which UpdateHubsTier treats as index -1 and so
            // removes every applied tier effect.
            if (!hearth.IsFireOn())
                return null;

            // Each filter scans down from the current candidate's index, so the candidate can only
            // move down and becomes null once any filter finds no tier.
            var best = GetLastTier();
            best = GetTierForPopulation(best, hearth);
            best = GetTierForInstitutions(best, hearth);
            best = GetTierForDecorations(best, hearth);
            return best;
        }

        private HubTier GetLastTier()
        {
            // With 3 hubs unlocked this reads hubsTiers[2]; all tier lookups rely on each tier's
            // index matching its position in hubsTiers.
            return Settings.hubsTiers[MetaPerksService.GetUnlockedHubs() - 1];
        }

        private HubTier GetTierForPopulation(HubTier currentBest, Hearth hearth)
        {
            if (currentBest == null)
                return null;

            var population = CountPopulationFor(hearth);

            // Returns the highest tier at or below the candidate whose minPopulation is met, or
            // null when even tier 0 is not met.
            for (int i = currentBest.index; i >= 0; i--)
                if (population >= Settings.hubsTiers[i].minPopulation)
                    return Settings.hubsTiers[i];

            return null;
        }

        private int CountPopulationFor(Hearth hearth)
        {
            var population = 0;

            // A house in range of two hearths counts its residents toward both.
            foreach (var house in BuildingsService.Houses.Values)
                if (hearth.IsInRange(house))
                    population += house.state.residents.Count;

            return population;
        }

        private HubTier GetTierForInstitutions(HubTier currentBest, Hearth hearth)
        {
            if (currentBest == null)
                return null;

            var institutions = CountInstitutionsFor(hearth);

            for (int i = currentBest.index; i >= 0; i--)
                if (institutions >= Settings.hubsTiers[i].minInstitutions)
                    return Settings.hubsTiers[i];

            return null;
        }

        private int CountInstitutionsFor(Hearth hearth)
        {
            var institutions = 0;

            foreach (var institution in BuildingsService.Institutions.Values)
                if (hearth.IsInRange(institution))
                    institutions++;

            return institutions;
        }

        private HubTier GetTierForDecorations(HubTier currentBest, Hearth hearth)
        {
            if (currentBest == null)
                return null;

            for (int i = currentBest.index; i >= 0; i--)
                if (HaveEnoughDeocrationsFor(hearth, Settings.hubsTiers[i]))
                    return Settings.hubsTiers[i];

            return null;
        }

        private bool HaveEnoughDeocrationsFor(Hearth hearth, HubTier hub)
        {
            // Every decoration requirement of the tier must be met; a tier with no requirements
            // always passes.
            foreach (var requirement in hub.decorations)
                if (CountDecorationsFor(hearth, requirement.tier) < requirement.amount)
                    return false;

            return true;
        }

        private int CountDecorationsFor(Hearth hearth, DecorationTier tier)
        {
            var count = 0;

            // Sums decorationScore rather than counting buildings, and only for decorations whose
            // model has a tier equal to the required one and that lie within the hearth's range.
            foreach (var decoration in BuildingsService.Decorations.Values)
                if (decoration.model.hasDecorationTier
                    && decoration.model.tier == tier
                    && hearth.IsInRange(decoration))
                    count += decoration.model.decorationScore;

            return count;
        }
    }
}
