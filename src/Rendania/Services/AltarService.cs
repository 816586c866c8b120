/*
 * Runs the altar's pick cycle on the saved altar state. After all services load, it watches the
 * reputation and the blackboard's altar-finished signal. A reputation change first switches the
 * altar on once charge 0 is reached; both signals then call TryToCreatePick, which stores a
 * shuffled list of effect names in State.currentPick. Pick pays the meta price across the allowed
 * currencies, in the order of their list, and kills villagers of the allowed races when villagers
 * are allowed. It then applies the effect, advances lastPickedCharge and tries the next pick at
 * once, so several reached charges are offered one after another.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The altar's picks: the altar comes into the game with the first of the blueprints config's charges (reputation
    // steps) and can be built from then on; while an altar stands, each charge the reputation reaches offers altar
    // effects to pick. One is paid in the allowed meta currencies (by their meta value) and with villagers of the
    // allowed races; while villagers are not allowed, each of them is paid in meta value instead. An effect whose
    // regular version the settlement has replaces it.
    public class AltarService : GameService, IAltarService
    {
        public Subject<Unit> OnPickChanged { get; } = new Subject<Unit>();
        public Subject<Unit> OnAllowedResourcesChanged { get; } = new Subject<Unit>();
        public Subject<bool> OnVillagersAllowedChanged { get; } = new Subject<bool>();

        AltarChargesState State => Serviceable.StateService.Altar;
        AltarConfig Config => Serviceable.Settings.altarConfig;
        int[] Charges => Serviceable.BiomeService.Blueprints.altarCharges;

        /// <summary>
        /// The names are resolved to models in the order of the allowed list, and that order
        /// decides which currency PayMetaValue drains first.
        /// </summary>
        IEnumerable<MetaCurrencyModel> AllowedCurrencies =>
            State.allowedCurrency.Select(Serviceable.Settings.GetMetaCurrency).ToList();

        protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

        protected override UniTask OnLoading()
        {
            // Only a null list is replaced, so a first load allows every currency and race, while
            // a saved empty list stays empty.
            State.allowedCurrency ??= Serviceable.Settings.metaCurrencies.Select(c => c.Name).ToList();
            State.allowedRaces ??= Serviceable.Settings.Races.Select(r => r.Name).ToList();
            // The subscriptions wait until all services have loaded, because they reach the
            // reputation, blackboard and other services.
            AddServicesLoadingCallback(PrepareForEvents);
            return base.OnLoading();
        }

        void PrepareForEvents()
        {
            Serviceable.ReputationService.Reputation
                .Subscribe(_ => OnReputationChanged())
                .AddTo(destroyDisposables);

            Serviceable.GameBlackboardService.AltarFinished
                .Subscribe(_ => TryToCreatePick())
                .AddTo(destroyDisposables);
        }

        void OnReputationChanged()
        {
            // HasChargeFor(0) also needs lastPickedCharge below 0, and the IsAltarActive check
            // keeps Activate to a single run.
            if (!Serviceable.EffectsService.IsAltarActive() && HasChargeFor(0))
                Activate();

            TryToCreatePick();
        }

        void Activate()
        {
            Serviceable.StateService.Effects.altarActive = true;
            // First throws when the settings hold no AltarModel building.
            Serviceable.GameContentService.Unlock(Serviceable.Settings.Buildings.OfType<AltarModel>().First());
        }

        // the effects the next charge offers, once the reputation reaches it
        void TryToCreatePick()
        {
            // No new pick is made while one is waiting, while no altar stands, or before the
            // reputation reaches the charge after the last picked one.
            if (HasActivePick() || Serviceable.BuildingsService.Altars.Count == 0 || !HasChargeFor(State.lastPickedCharge + 1))
                return;

            // Effects whose upgraded perk cannot be drawn or is already owned are left out. Up to
            // effectsOptions names are offered, and fewer when fewer qualify. If none qualify, the
            // list is empty and HasActivePick stays false.
            State.currentPick = Serviceable.Settings.altarEffects
                .Where(e => e.upgradedEffect.CanBeDrawn() && !Serviceable.PerksService.HasPerk(e.upgradedEffect))
                .ToList()
                .Shuffle()
                .Take(Config.effectsOptions)
                .Select(e => e.Name)
                .ToList();
            OnPickChanged.OnNext(Unit.Default);
        }

        public bool HasActivePick() => State.currentPick != null && State.currentPick.Count > 0;

        /// <summary>
        /// Example: with Charges {10, 25, 50}, lastPickedCharge 0 and reputation 30, index 1 is
        /// true, index 2 is false, and any index past the array is false.
        /// </summary>
        public bool HasChargeFor(int index) =>
            index > State.lastPickedCharge
            && index < Charges.Length
            && Serviceable.ReputationService.Reputation.Value >= Charges[index];

        public bool IsUpgrade(AltarEffectModel model) =>
            model.regularEffect != null && Serviceable.PerksService.HasPerk(model.regularEffect);

        public bool CanBuy(AltarEffectModel model) =>
            Serviceable.BuildingsService.Altars.Count > 0
            && HasActivePick()
            && SumAllowedMetaValue() >= GetFullMetaPriceFor(model)
            && (!AreVillagersAllowed() || SumAllowedRaces() >= GetVillagersPriceFor(model));

        #region Prices

        /// <summary>
        /// Each currency counts its amount times its rate; 3 at rate 5 plus 2 at rate 10 gives 35.
        /// </summary>
        public int SumAllowedMetaValue() =>
            AllowedCurrencies.Sum(c => Serviceable.MetaEconomyService.GetAmount(c) * c.metaValueRate);

        public int SumAllowedRaces() => State.allowedRaces.Sum(Serviceable.VillagersService.GetRaceAmount);

        /// <summary>
        /// When villagers are not allowed, each villager of the price costs
        /// priceIncreaseForVillager meta value instead; metaPrice 20, villagersPrice 2 and an
        /// increase of 15 give 50.
        /// </summary>
        public int GetFullMetaPriceFor(AltarEffectModel model) =>
            model.metaPrice + (AreVillagersAllowed() ? 0 : GetVillagersPriceFor(model) * Config.priceIncreaseForVillager);

        public int GetVillagersPriceFor(AltarEffectModel model) => model.villagersPrice;

        #endregion

        #region Allowed resources

        public bool IsAllowed(RaceModel race) => State.allowedRaces.Contains(race.Name);

        public bool IsAllowed(MetaCurrencyModel currency) => State.allowedCurrency.Contains(currency.Name);

        public void Switch(RaceModel race) => Switch(State.allowedRaces, race.Name);

        public void Switch(MetaCurrencyModel currency) => Switch(State.allowedCurrency, currency.Name);

        /// <summary>
        /// Remove returns false for an absent name, so the call toggles it: present names are
        /// removed and absent ones are added.
        /// </summary>
        void Switch(List<string> allowed, string name)
        {
            if (!allowed.Remove(name))
                allowed.Add(name);

            OnAllowedResourcesChanged.OnNext(Unit.Default);
        }

        public void SwitchVillagersAllowed()
        {
            State.villagersAllowed = !State.villagersAllowed;
            OnVillagersAllowedChanged.OnNext(State.villagersAllowed);
        }

        public bool AreVillagersAllowed() => State.villagersAllowed;

        #endregion

        #region Picking

        public void Pick(AltarEffectModel model)
        {
            PayMetaValue(GetFullMetaPriceFor(model));
            if (AreVillagersAllowed())
                PayVillagers(GetVillagersPriceFor(model));

            Apply(model);
            // lastPickedCharge advances before TryToCreatePick, so a further charge the reputation
            // already reached offers its pick right away.
            State.lastPickedCharge++;
            State.currentPick = null;
            OnPickChanged.OnNext(Unit.Default);
            TryToCreatePick();
        }

        void PayMetaValue(int value)
        {
            foreach (var currency in AllowedCurrencies)
            {
                // Currencies after the one that settles the price are left untouched.
                if (value <= 0)
                    return;

                // Rounding up can overpay. Example: value 23, rate 5, holding 3 gives min(3, 5) =
                // 3, which pays 15 and leaves 8; then rate 10, holding 4 gives min(4, 1) = 1,
                // which pays 10 and ends at -2.
                var amount = Mathf.Min(Serviceable.MetaEconomyService.GetAmount(currency),
                    Mathf.CeilToInt((float)value / currency.metaValueRate));
                Serviceable.MetaEconomyService.Remove(new MetaCurrency(currency.Name, amount));
                value -= amount * currency.metaValueRate;
            }
        }

        void PayVillagers(int amount)
        {
            // The loop runs over a copy of the list. Each race gives up to the villagers still
            // owed; once the amount reaches 0, the later races are asked to kill 0.
            foreach (var race in State.allowedRaces.ToList())
            {
                var sacrificed = Mathf.Min(Serviceable.VillagersService.GetRaceAmount(race), amount);
                Serviceable.VillagersService.KillVillagers(race, sacrificed, VillagerLossType.Death, Config.villagerDeathReason.key);
                amount -= sacrificed;
            }
        }

        public void DebugApply(AltarEffectModel effect) => Apply(effect);

        void Apply(AltarEffectModel model)
        {
            // For an upgrade, the regular effect is removed before the upgraded one is applied.
            if (IsUpgrade(model))
                model.regularEffect.Remove();

            model.upgradedEffect.Apply();
        }

        #endregion
    }
}
