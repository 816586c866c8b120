/*
 * Builds the game conditions for a custom game from a player's request. CreateConditions replaces
 * the conditions object and then fills it field by field. The order matters, because
 * SetUpInitialVillagers reads the races that SetUpRaces stored. Most values are copied straight
 * from the request, but races, map and modifiers are derived: a shortfall of races is filled from
 * unlocked ones, the map is drawn from the biome's maps, and modifiers that clash with the chosen
 * biome or races are dropped. Random choices use a fresh generator seeded from the request, so the
 * same seed gives the same map and the same extra races.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Configs.CustomGame;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.WorldMap.ConditionsCreator
{
    public class CustomGameConditionsCreator : Serviceable
    {
        private CustomGameRequest request;

        private MetaConditionsState Conditions => MetaStateService.GameConditions;
        private CustomGameConfig Config => Settings.customGameConfig;

        public CustomGameConditionsCreator(CustomGameRequest request)
        {
            this.request = request;
        }

        public void CreateConditions()
        {
            // Replaces any previous conditions with a new object before the steps below fill it
            // in.
            MetaStateService.State.gameConditions = new();

            SetUpDifficulty();
            SetUpSeed();
            SetUpBiome();
            SetUpMap();
            SetUpRaces();
            SetUpInitialVillagers();
            SetUpModifiers();
            SetUpReputation();
            SetUpSeasonalEffects();
            SetUpEmbarkBonuses();
            SetUpBiomesConfigs();
            SetUpBlight();
            SetUpTradeTowns();
            SetAsCustom();
        }

        private void SetUpDifficulty()
        {
            Conditions.difficulty = request.difficulty.Name;
        }

        private void SetUpBiome()
        {
            Conditions.biome = request.biome.Name;
        }

        private void SetUpMap()
        {
            Conditions.map = GetRandomMap();
        }

        private void SetUpSeed()
        {
            Conditions.seed = request.seed;
        }

        private void SetUpRaces()
        {
            Conditions.races = GetAllRaces();
        }

        private void SetUpInitialVillagers()
        {
            // With no races requested, every villager belongs to the first race in the conditions.
            // Example: races [A, B] and 5 initial villagers give A, B, A, B, A.
            var requestedRaces = request.races.Count > 0
                ? request.races.SelectNames().ToList()
                : Conditions.races.Take(1).ToList();

            // The race list must be non-empty whenever initialVillagers is above zero, because the
            // index is taken modulo its count.
            for (int i = 0; i < Config.initialVillagers; i++)
            {
                Conditions.initialVillagers.Add(requestedRaces[i % requestedRaces.Count]);
            }
        }

        private List<string> GetAllRaces()
        {
            var races = request.races.SelectNames().ToList();
            // Requested races are kept in full even when they exceed gameplayRaces; only a
            // shortfall is topped up.
            if (races.Count >= Settings.gameplayRaces)
            {
                return races;
            }

            var notSelected = Settings.Races.Where(r => MetaConditionsService.IsUnlocked(r) && !races.Contains(r.Name)).ToList();
            // Example: with gameplayRaces at 3 and one race requested, two of the shuffled
            // unlocked, unselected races are added.
            var extraRaces = notSelected.ToList().Shuffle(GetRNG());

            return races.Concat(extraRaces.Take(Settings.gameplayRaces - races.Count).SelectNames()).ToList();
        }

        private void SetUpModifiers()
        {
            // Keeps only modifiers that are valid for the chosen biome and races, and stores their
            // effect names split by the isEarly flag.
            Conditions.earlyEffects = request.modifiers.Where(m => m.isEarly && IsValidModifier(m)).Select(m => m.effect).ToList();
            Conditions.lateEffects = request.modifiers.Where(m => !m.isEarly && IsValidModifier(m)).Select(m => m.effect).ToList();
        }

        private void SetUpBiomesConfigs()
        {
            Conditions.blueprintsConfig = request.blueprintsConfig;
        }

        private void SetUpReputation()
        {
            Conditions.reputationToWin = request.reputationToWin;
            Conditions.reputationPenaltyToLoose = request.reputationPenaltyToLoose;
            Conditions.reputationPenaltyPerSec = request.reputationPenaltyPerSec;
        }

        private void SetUpSeasonalEffects()
        {
            // These assignments share the request's list instance rather than copying it, unlike
            // embarkGoods.
            Conditions.seasonalEffects = request.seasonalEffects;
            Conditions.positiveSeasonalEffectsAmount = request.positiveSeasonalEffectsAmount;
            Conditions.negativeSeasonalEffectsAmount = request.negativeSeasonalEffectsAmount;
        }

        private string GetRandomMap()
        {
            return request.biome.maps.RandomElement(GetRNG()).Name;
        }

        private void SetUpEmbarkBonuses()
        {
            Conditions.embarkEffects = request.embarkEffects.SelectNames().ToList();
            Conditions.embarkGoods = request.embarkGoods.ToList();
        }

        private void SetAsCustom()
        {
            Conditions.isCustomGame = true;
        }

        private void SetUpBlight()
        {
            Conditions.isBlightActive = request.isBlightActive;
            Conditions.blightFootprintRate = request.blightFootprintRate;
            Conditions.blightCorruptionRate = request.blightCorruptionRate;
        }

        private void SetUpTradeTowns()
        {
            Conditions.tradeTowns = request.tradeTowns;
        }

        /// <summary>
        /// Each call builds a new generator from the seed, so every draw restarts the same
        /// sequence.
        /// </summary>
        private System.Random GetRNG()
        {
            return new System.Random(request.seed);
        }

        private bool IsValidModifier(ModifierData m)
        {
            // Difficulty modifiers always pass, and any type not listed here throws
            // NotImplementedException.
            return m.type switch
            {
                ModifierType.WorldMap => IsValidModifier(Settings.GetModifier(m.model)),
                ModifierType.Daily => IsValidModifier(Settings.GetChallangeModifier(m.model)),
                ModifierType.Difficulty => true,
                _ => throw new NotImplementedException(m.type.ToString())
            };
        }

        private bool IsValidModifier(ModifierModel model)
        {
            // A world map modifier is rejected when the chosen biome is in its excludeNearBiomes
            // list.
            return !model.excludeNearBiomes.Contains(GetBiome());
        }

        private bool IsValidModifier(ChallangeModifierModel model)
        {
            return IsValidBiome(model)
                && IsValidRace(model);
        }

        private bool IsValidBiome(ChallangeModifierModel model)
        {
            return !model.excludeOnBiomes.Contains(GetBiome());
        }

        private bool IsValidRace(ChallangeModifierModel model)
        {
            // A daily modifier without a required race fits any set of races; otherwise that race
            // must be among the requested ones.
            if (model.requiredRace == null)
            {
                return true;
            }

            return request.races.Contains(model.requiredRace);
        }

        private BiomeModel GetBiome()
        {
            return request.biome;
        }
    }
}
