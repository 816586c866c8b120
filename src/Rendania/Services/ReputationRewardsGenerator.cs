using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;

namespace Rendania.Services
{
    // Draws the options of a reputation reward pick. Every pick draws one set of blueprints from the range the
    // reputation is in: each set once per range (all of them again once every one was drawn), and sets already
    // picked only if the config allows duplicates or nothing else is left. The options are the config's forced wildcards, then the set's blueprints, then, if the
    // set runs short, more wildcards. Only blueprints that are still available are offered, none twice.
    public class ReputationRewardsGenerator
    {
        readonly BiomeBlueprintsConfig config;
        readonly ReputationRewardsState state;
        readonly Predicate<BuildingModel> isAvailable;

        public ReputationRewardsGenerator(BiomeBlueprintsConfig config, ReputationRewardsState state, Predicate<BuildingModel> isAvailable)
        {
            this.config = config;
            this.state = state;
            this.isAvailable = isAvailable;
        }

        public ReputationPickState CreatePick(int id, bool isWild, int reputation, int optionsAmount)
        {
            // every pick, a reroll too, draws a new set before its options are filled.
            DrawSet(GetRange(reputation));
            var options = new List<ReputationReward>();
            Fill(options, optionsAmount);
            return new ReputationPickState { id = id, isWild = isWild, options = options };
        }

        public void Fill(List<ReputationReward> options, int amount)
        {
            // currentSet must name a set in the config, or First throws.
            var set = config.blueprints.SelectMany(r => r.sets).First(s => s.Name == state.currentSet);
            // options with no set count as wildcards already there, so a refill only adds the
            // forced ones missing. E.g. forced 2, amount 3, one wildcard left: 1 more.
            Draw(options, config.wildcards, Math.Min(config.forcedWildcards, amount) - options.Count(o => o.set == null), null);
            Draw(options, set.buildings, amount - options.Count, set.Name);
            // without this, a set that runs short leaves fewer options than asked.
            if (config.useWildcardsToFill)
                Draw(options, config.wildcards, amount - options.Count, null);
        }

        BlueprintsRange GetRange(int reputation)
            => config.blueprints.LastOrDefault(r => r.range.x <= reputation) ?? config.blueprints.First();

        void DrawSet(BlueprintsRange range)
        {
            // a new range, or a range whose sets were all drawn, starts its used list afresh.
            if (state.currentRange != range.range || range.sets.All(s => state.currentRangeUsedSets.Contains(s.Name)))
            {
                state.currentRange = range.range;
                state.currentRangeUsedSets.Clear();
            }

            var unused = range.sets.Where(s => !state.currentRangeUsedSets.Contains(s.Name)).ToList();
            var fresh = unused.Where(s => config.allowDuplicates || !state.pickedSets.Contains(s.Name)).ToList();
            // sets picked earlier are drawn only when no unused, unpicked set is left, unless
            // duplicates are allowed.
            var set = (fresh.Count > 0 ? fresh : unused).RandomElement();

            state.currentSet = set.Name;
            state.currentRangeUsedSets.Add(set.Name);
        }

        void Draw(List<ReputationReward> options, BuildingWeightedChance[] chances, int amount, string set)
        {
            // buildings already among the options are excluded, so no blueprint is offered twice.
            var buildings = chances.GetWeightedList<BuildingModel, BuildingWeightedChance>(amount,
                b => isAvailable(b) && options.All(o => o.building != b.Name), RNG.SystemRNG);
            options.AddRange(buildings.Select(b => new ReputationReward { building = b.Name, set = set }));
        }
    }
}
