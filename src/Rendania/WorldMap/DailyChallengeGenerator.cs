/*
 * Builds a DailyChallengeData from a per-day seed: seed, biome, caravan, races, modifiers, embark
 * effects and base rewards. Each step reads what earlier steps stored: the seed feeds every GetRNG
 * call, the biome feeds modifier filtering, the caravan supplies races and embark items, and the
 * races feed CanAddTo. The call order in GenerateDaily therefore has to stay as it is.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.Services.Meta;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendania.WorldMap
{
    public class DailyChallengeGenerator : Rendania.Services.Serviceable
    {
        DailyChallengeData challange;
        EmbarkCaravanState caravan;

        ChallengeConfig Config => Settings.challengeConfig;

        public DailyChallengeData GenerateDaily()
        {
            challange = new DailyChallengeData();
            GenerateSeed();
            GenerateBiome();
            GenerateCaravan();
            GenerateRaces();
            GenerateModifiers();
            GenerateEmbarkEffects();
            GenerateBaseRewarards();
            return challange;
        }

        void GenerateSeed()
        {
            // The day value seeds a Random whose first Next becomes the challenge seed, so every
            // call on the same day gives the same seed.
            challange.seed = new Random(GetDaySeed()).Next();
        }

        int GetDaySeed()
        {
            if (DebugModes.Daily)
                return RNG.Int();
            // The cast truncates fractional days toward zero, so the value changes only once per
            // whole day of difference between the epoch and now.
            return (int)(TimeService.Epoch - GetTimeNow()).TotalDays;
        }

        DateTime GetTimeNow()
        {
            if (IsDebugMode && Build.debugDailyTime > 0)
                return TimeService.MsToDateTime(Build.debugDailyTime);
            return TimeService.UtcNow;
        }

        void GenerateBiome()
        {
            challange.biome = Settings.biomes
                .Where(b => b.canBePicked)
                .RandomElement(GetRNG()).Name;
        }

        void GenerateCaravan()
        {
            // Generates exactly one caravan from the challenge seed and keeps it for the race and
            // embark steps.
            caravan = new CaravanGenerator(challange.seed, 1).Generate().First();
        }

        void GenerateRaces()
        {
            challange.races = caravan.races.ToList();
            challange.initialVillagers = caravan.villagers.ToList();
        }

        void GenerateEmbarkEffects()
        {
            // Shuffles every embark-effect reward from all meta levels with the seeded Random and
            // takes embarkBonuses of them. It then sorts them by cost lower bound and appends the
            // caravan's own effects; the same effect name can appear more than once.
            challange.embarkEffects = GetAllPossibleEmbarkEffects()
                .ShuffleToNew(GetRNG())
                .Take(Config.embarkBonuses)
                .OrderBy(s => s.costRange.x)
                .Select(s => s.effect.Name)
                .Concat(caravan.embarkEffects)
                .ToList();
            challange.embarkGoods = caravan.embarkGoods.ToList();
        }

        List<EmbarkEffectMetaRewardModel> GetAllPossibleEmbarkEffects()
        {
            return Settings.metaConfig.levels
                .SelectMany(l => l.rewards.OfType<EmbarkEffectMetaRewardModel>())
                .ToList();
        }

        void GenerateBaseRewarards()
        {
            challange.baseRewards = Config.baseRewards.Select(r => r.ToCurrency()).ToList();
        }

        void GenerateModifiers()
        {
            if (HasDebugModifiers())
            {
                // Debug modifiers skip the polarity, biome, exclusion and race checks entirely.
                GetDebugModifiers();
                return;
            }

            // Both pools are shuffled with a fresh Random on the same seed, so the shuffles are
            // reproducible for a given challenge.
            var pickedPositiveModifiers = Settings.challangeModifiers
                .Where(m => IsMatchingModifier(m, true))
                .ToArray()
                .Shuffle(GetRNG());

            var pickedNegativeModifiers = Settings.challangeModifiers
                .Where(m => IsMatchingModifier(m, false))
                .ToArray()
                .Shuffle(GetRNG());

            List<ChallangeModifierModel> pickedModifiers = new List<ChallangeModifierModel>();

            // Positives are drawn first, so negative candidates are checked against the toExclude
            // lists of the positives already picked.
            DrawModifiers(Config.positiveModifiers, true, pickedPositiveModifiers, pickedModifiers);
            DrawModifiers(Config.negativeModifiers, false, pickedNegativeModifiers, pickedModifiers);

            AddModifiers(pickedModifiers);
        }

        bool HasDebugModifiers()
        {
            return IsDebugMode && Build.debugDailyModifiers?.Length > 0;
        }

        void GetDebugModifiers()
        {
            AddModifiers(Build.debugDailyModifiers.ToList());
        }

        bool IsMatchingModifier(ChallangeModifierModel model, bool hasToBePositive)
        {
            return model.effect.isPositive == hasToBePositive &&
                   model.excludeOnBiomes.Contains(Settings.GetBiome(challange.biome)) == false;
        }

        /// <summary>
        /// Each round adds the first pool entry that passes CanAddTo. If no entry passes, that
        /// round adds nothing, so fewer than amount modifiers may be picked.
        /// </summary>
        void DrawModifiers(int amount, bool positiveOnly, ChallangeModifierModel[] pool, List<ChallangeModifierModel> modifiers)
        {
            for (int i = 0; i < amount; i++)
            {
                foreach (var modifier in pool)
                {
                    if (modifier.effect.isPositive == positiveOnly &&
                        CanAddTo(modifier, modifiers))
                    {
                        modifiers.Add(modifier);
                        break;
                    }
                }
            }
        }

        void AddModifiers(List<ChallangeModifierModel> modifiers)
        {
            foreach (var modifier in modifiers)
            {
                if (modifier.isEarlyEffect)
                    challange.earlyModifiers.Add(modifier.effect.Name);
                else
                    challange.lateModifiers.Add(modifier.effect.Name);
            }
        }

        bool CanAddTo(ChallangeModifierModel modifier, List<ChallangeModifierModel> modifiers)
        {
            // A candidate is rejected if it is already picked, if a picked modifier lists it in
            // toExclude (only that direction is checked), if its biome is excluded, or if it
            // requires a race that is not in the caravan.
            return modifiers.Contains(modifier) == false &&
                   modifiers.Any(m => m.toExclude.Contains(modifier)) == false &&
                   modifier.excludeOnBiomes.Contains(GetBiome()) == false &&
                  (modifier.requiredRace == null ||
                   challange.races.Contains(modifier.requiredRace.Name));
        }

        public Random GetRNG()
        {
            return new Random(challange.seed);
        }

        BiomeModel GetBiome()
        {
            return Settings.GetBiome(challange.biome);
        }
    }

    /// <summary>
    /// Holds the generated challenge as names and values. The lists start empty so AddModifiers can
    /// append to them directly.
    /// </summary>
    public class DailyChallengeData
    {
        public int seed;
        public string biome;
        public List<string> races = new List<string>();
        public List<string> initialVillagers = new List<string>();
        public List<string> earlyModifiers = new List<string>();
        public List<string> lateModifiers = new List<string>();
        public List<string> embarkEffects = new List<string>();
        public List<Good> embarkGoods = new List<Good>();
        public List<MetaCurrency> baseRewards = new List<MetaCurrency>();
    }
}
