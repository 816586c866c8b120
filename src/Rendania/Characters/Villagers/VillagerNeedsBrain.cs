/*
 * TryFulfill runs a villager's break in order. It clears the needs perks, rests at the nearest
 * active hearth, eats, visits institutions, refreshes housing needs and schedules the next break.
 * Needs fall into three kinds: food needs have a reference good and no institution, institution
 * needs require one, and housing needs are the rest. Every met need adds its effect and grants
 * perks, and every unmet one removes its effect. All awaits share one cancellation source that
 * StopCurrentAction cancels and replaces.
 */
using System;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;

namespace Rendania.Characters.Villagers
{
    // Every race's needs interval a villager takes a break: rests at a hearth, eats from the main storage
    // and visits institutions. Needs that were met give their resolve effect until the next break.
    public class VillagerNeedsBrain : GameMB
    {
        /// <summary>
        /// Replaced after each cancel because a canceled source can't be reused; awaits started
        /// later take the new one.
        /// </summary>
        private CancellationTokenSource cancellationToken = new CancellationTokenSource();
        private Villager villager;
        private float nextBreak;
        private bool isFulfilling;

        private RaceModel Race => villager.raceModel;

        public void SetUp(Villager villager)
        {
            this.villager = villager;
            ScheduleNextBreak();
        }

        public void Restore(Villager villager)
        {
            this.villager = villager;
            // A restored villager gets a random delay between zero and the race's interval,
            // spreading loaded villagers' breaks instead of starting them all at once.
            nextBreak = GameTime + RNG.Float(0f, Race.needsInterval);
        }

        public bool FeelsAnyNeed() => GameTime >= nextBreak;

        public bool IsAboutToFulfillNeed() => isFulfilling;

        public async UniTask TryFulfill()
        {
            isFulfilling = true;

            try
            {
                NeedsService.ClearNeedsPerksFor(villager);
                await GoToHearth();
                Eat();
                await UseInstitutions();
                RefreshHousingNeeds();
                // Scheduled only after every step succeeds: a canceled attempt leaves nextBreak in
                // the past, so FeelsAnyNeed stays true and the villager tries again, while the
                // cancellation itself is swallowed and only logged.
                ScheduleNextBreak();
            }
            catch (OperationCanceledException)
            {
                LogInfo($"{villager} stopped fulfilling needs");
            }
            finally
            {
                isFulfilling = false;
            }
        }

        public void StopCurrentAction()
        {
            cancellationToken.Cancel();
            cancellationToken = new CancellationTokenSource();
        }

        public void RefreshHousingNeeds()
        {
            var house = villager.GetHouse();

            foreach (var need in Race.needs.Where(IsHousingNeed))
            {
                if (house != null && house.CanServe(need))
                {
                    house.Serve(villager, need);
                    Fulfill(need);
                }
                else
                {
                    villager.RemoveEffect(need.effect);
                }
            }
        }

        private void ScheduleNextBreak()
        {
            nextBreak = GameTime + Race.needsInterval;
        }

        // rests at the nearest hearth for the villager's break time
        private async UniTask GoToHearth()
        {
            var hearth = BuildingsFinderService.FindNearestActiveHearth(villager.Position);
            // Without an active hearth the villager skips resting but still eats and uses
            // institutions.
            if (hearth == null)
            {
                return;
            }

            await villager.role.GoTo(hearth, AnimHookType.Resting, cancellationToken);

            // Break length comes from effects for this villager and is counted in game time from
            // arrival at the hearth.
            var breakEnd = GameTime + EffectsService.GetVillagerBreakTime(villager);
            await UniTask.WaitUntil(() => GameTime >= breakEnd, cancellationToken: cancellationToken.Token);
        }

        private void Eat()
        {
            bool ateAnything = false;

            foreach (var need in Race.needs.Where(IsFoodNeed))
            {
                if (TryEat(need))
                {
                    ateAnything = true;
                    Fulfill(need);
                }
                else
                {
                    villager.RemoveEffect(need.effect);
                }
            }

            // Raw food is a fallback tried only when no food need was met; it gives no need
            // effect, only clearing hunger and granting food perks.
            if (!ateAnything)
            {
                ateAnything = TryEatRawFood();
            }

            UpdateHunger(ateAnything);
        }

        private bool TryEat(NeedModel need)
        {
            var food = new Good(need.referenceGood.Name);
            if (!NeedsService.IsPermited(Race, need) || !StorageService.Main.IsAvailable(food))
            {
                return false;
            }

            Consume(food, need.category.Name);
            return true;
        }

        private bool TryEatRawFood()
        {
            var storage = StorageService.Main;
            // Takes the first stored, eatable and permitted good in the storage dictionary's
            // enumeration order.
            var rawFood = storage.Goods.goods
                .Where(g => g.Value > 0 && Settings.GetGood(g.Key).eatable && NeedsService.IsPermited(g.Key))
                .Select(g => g.Key)
                .FirstOrDefault();

            if (rawFood == null)
            {
                return false;
            }

            storage.Remove(new Good(rawFood));
            NeedsService.GrantPerksForFood(villager);
            return true;
        }

        private void Consume(Good food, string category)
        {
            // A successful no-consumption roll still counts as eating, since TryEat returns true
            // without any food removed.
            if (RNG.Roll(EffectsService.GetChanceForNoConsumption(category)))
            {
                return;
            }

            StorageService.Main.Remove(food);

            float extra = EffectsService.GetChanceForExtraConsumption(villager, category);
            // The integer part gives certain extra portions and the fraction a chance of one more:
            // 1.3 gives one extra and a 30% chance of a second, and extras stop once the food runs
            // out.
            int extraPortions = (int)extra + (RNG.Roll(extra % 1) ? 1 : 0);
            for (int i = 0; i < extraPortions && StorageService.Main.IsAvailable(food); i++)
            {
                StorageService.Main.Remove(food);
            }
        }

        private void UpdateHunger(bool ateAnything)
        {
            if (Race.hungerEffect == null)
            {
                return;
            }

            if (ateAnything)
            {
                villager.RemoveEffect(Race.hungerEffect);
            }
            else
            {
                villager.AddEffect(Race.hungerEffect);
            }
        }

        private async UniTask UseInstitutions()
        {
            foreach (var need in Race.needs.Where(n => n.requiresInstitution))
            {
                var institution = FindInstitutionFor(need);
                // The need is dropped without walking when no finished institution can serve it or
                // the race isn't permitted it.
                if (institution == null || !NeedsService.IsPermited(Race, need))
                {
                    villager.RemoveEffect(need.effect);
                    continue;
                }

                await villager.role.GoTo(institution, AnimHookType.Resting, cancellationToken);

                // Rechecked after the walk because the institution may have been destroyed or
                // stopped serving the need meanwhile.
                if (institution.Destroyed || !institution.CanServe(need))
                {
                    villager.RemoveEffect(need.effect);
                    continue;
                }

                institution.Serve(villager, need);
                Fulfill(need);
            }
        }

        private Institution FindInstitutionFor(NeedModel need)
        {
            // Nearest by squared distance from the villager to the entrance, which orders the same
            // as real distance.
            return BuildingsService.Institutions.Values
                .Where(i => i.BuildingState.finished && i.CanServe(need))
                .OrderBy(i => (i.Entrance - villager.Position).sqrMagnitude)
                .FirstOrDefault();
        }

        private void Fulfill(NeedModel need)
        {
            villager.AddEffect(need.effect);
            NeedsService.GrantPerksFor(villager, need);
        }

        private static bool IsFoodNeed(NeedModel need) => need.referenceGood != null && !need.requiresInstitution;

        /// <summary>
        /// Anything with neither a reference good nor an institution counts as a housing need.
        /// </summary>
        private static bool IsHousingNeed(NeedModel need) => !IsFoodNeed(need) && !need.requiresInstitution;
    }
}
