/*
 * Decides whether buildings, effects, orders and relics can appear in the current game. Tag checks
 * go through Fits(ModelTag), which handles the race, blight, grass, ore, trade and rainpunk tags
 * from the conditions config and accepts any other tag; a model fits only when all its tags do.
 * Effects are also ruled out while any of their tags is in the state's locked effects list, and
 * orders are ruled out on their excluded biomes.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Orders;

namespace Rendania.Services
{
    // Whether a model suits this settlement. Its tags must name what the game has: a revealed race, active blight,
    // grass on the map, ore in the biome, trade routes or rainpunk; locked effects tags keep effects out. Houses
    // must house and institutions serve one of the settlement's races.
    public class FitnessService : GameService, IFitnessService
    {
        ConditionsConfig Config => Serviceable.Settings.conditionsConfig;
        List<string> LockedEffectsTags => Serviceable.StateService.Effects.lockedEffectsTags;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService
        };

        /// <summary>
        /// Building kinds other than houses and institutions always fit, and their tags are not
        /// checked here.
        /// </summary>
        public bool Fits(BuildingModel building) => building switch
        {
            HouseModel house => house.housingRaces.Any(Serviceable.RacesService.HasRace),
            InstitutionModel institution => institution.recipes.Any(r => IsNeeded(r.servedNeed)),
            _ => true
        };

        /// <summary>
        /// An effect with no usability tags fits: All over an empty array is true and Any is false.
        /// </summary>
        public bool Fits(EffectModel effect) =>
            Fits(effect.usabilityTags) && !effect.usabilityTags.Any(t => LockedEffectsTags.Contains(t.Name));

        public bool Fits(OrderModel order) => Fits(order.usabilityTags) && !order.excludeOnBiomes.Contains(Serviceable.Biome);

        /// <summary>
        /// A relic that carries an order fits only if that order also fits, including the order's
        /// biome exclusion.
        /// </summary>
        public bool Fits(RelicModel relic) => Fits(relic.relicsTags) && (!relic.hasOrder || Fits(relic.orderModel));

        /// <summary>
        /// Scans every map field on each call, so grass-tagged checks cost a full pass over the
        /// map.
        /// </summary>
        public bool NoGrassOnMap() => !Serviceable.MapService.Fields.objects.Any(f => f.Type == FieldType.Grass);

        /// <summary>
        /// Adding the same tag twice needs two removals, because List.Remove drops one entry at a
        /// time.
        /// </summary>
        public void AddLockedEffectsTag(ModelTag tag) => LockedEffectsTags.Add(tag.Name);

        public void RemoveLockedEffectsTag(ModelTag tag) => LockedEffectsTags.Remove(tag.Name);

        /// <summary>
        /// A need counts when any of the settlement's current races has it.
        /// </summary>
        bool IsNeeded(NeedModel need) => Serviceable.RacesService.Races.Any(r => r.HasNeed(need));

        bool Fits(ModelTag[] tags) => tags.All(Fits);

        bool Fits(ModelTag tag)
        {
            // Race tags are checked first, so a race tag that also equals a config tag is judged
            // only by whether the race is revealed.
            if (Serviceable.Settings.Races.Any(r => r.tag == tag))
                return Serviceable.RacesService.IsRevealed(tag);
            if (tag == Config.blightTag)
                return Serviceable.ConditionsService.IsBlightActive();
            if (tag == Config.grassTag)
                return !NoGrassOnMap();
            if (tag == Config.oreTag)
                return Serviceable.Biome.Ore.Length > 0;
            if (tag == Config.tradeTag)
                return Serviceable.MetaPerksService.AreTradeRoutesEnabled();
            if (tag == Config.rainpunkTag)
                return Serviceable.MetaPerksService.IsRainpunkEnabled();
            return true;
        }
    }
}
