/*
 * Answers map questions for the world: field lookup, which fields are revealed, playable or
 * reachable for a faction, and where cities and capitals lie. Reachability starts from every city
 * whose field matches the faction and uses the pathfinding service with a range from config and
 * perks. SetAsCity stores a city and then announces it on the blackboard. At cycle end, every
 * non-capital city and field is reset, the per-cycle economy and name pools are cleared, and
 * MapRNG is reseeded from a new world seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public class WorldMapService : Service, IWorldMapService
    {
        /// <summary>
        /// Loading waits until this is assigned through the setter. GetField indexes it directly,
        /// so an unknown position throws, while InBounds checks WorldStateService.Fields instead.
        /// </summary>
        public Dictionary<Vector3Int, WorldField> FieldsMap { get; set; }
        /// <summary>
        /// Built from State.seed, so the same seed replays the same sequence; replaced whenever the
        /// cycle seed changes.
        /// </summary>
        public System.Random MapRNG { get; private set; }

        private WorldConfig Config => Serviceable.Settings.worldConfig;
        private WorldState State => Serviceable.WorldStateService.WorldState;

        protected override async UniTask OnLoading()
        {
            SetUpRNG();
            PrepareForEvents();
            // Loading does not finish until FieldsMap is set; the wait is cancelled through
            // DestroyToken.
            await WaitForFields();
        }

        private void SetUpRNG()
        {
            MapRNG = new System.Random(State.seed);
        }

        private void PrepareForEvents()
        {
            Serviceable.WorldBlackboardService.CycleEnded
                .Subscribe(OnCycleEnded)
                .AddTo(destroyDisposables);
        }

        private async UniTask WaitForFields()
        {
            await Tasks.WaitUntil(() => FieldsMap != null, DestroyToken);
        }

        public bool CanBePicked(Vector3Int cubicPos, string faction)
        {
            if (!InBounds(cubicPos))
            {
                return false;
            }

            return CanBePicked(GetField(cubicPos), faction);
        }

        public WorldField GetField(Vector3Int cubicPos)
        {
            return FieldsMap[cubicPos];
        }

        public bool InBounds(Vector3Int cubicPos)
        {
            return Serviceable.WorldStateService.Fields.ContainsKey(cubicPos);
        }

        public bool CanBecomeCity(WorldField field, string faction)
        {
            // Same rules as CanBePicked except the approaching-storm check.
            return IsPlayable(field)
                && CanBiomeBePicked(field.Biome, faction)
                && HasAnyPathTo(field, faction);
        }

        public bool CanBePicked(WorldField field, string faction)
        {
            return IsPlayable(field)
                && CanBiomeBePicked(field.Biome, faction)
                && !Serviceable.WorldCalendarService.IsStormAboutToCome()
                && HasAnyPathTo(field, faction);
        }

        public bool HasAnyPathTo(WorldField field, string faction)
        {
            // Only cities whose field matches the faction can start a path; capital and untaken
            // fields match any faction. Each start gets its own range from GetDistanceToStartTown.
            foreach (var pair in State.cities)
            {
                if (IsFactionMatching(faction, GetField(pair.Key)) && HasPathTo(pair.Key, field, faction))
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasPathTo(Vector3Int from, WorldField to, string faction)
        {
            return Serviceable.WorldPathfindingService.InRange(
                GetField(from),
                to,
                faction,
                GetDistanceToStartTown(from)
            );
        }

        public int GetDistanceToStartTown(Vector3Int from)
        {
            // With a base of 3 and a perk bonus of 1, a city at the origin reaches 5 and any other
            // city reaches 4.
            return Config.maxDistanceToStartTown
                + Serviceable.MetaStateService.Perks.bonusEmbarkRange
                + (from == Vector3Int.zero ? 1 : 0);
        }

        private bool CanBiomeBePicked(BiomeModel biome, string faction)
        {
            // Factions ignore biome limits; for the player, the demo build uses its own flag.
            if (faction.IsNotNone())
            {
                return true;
            }

            if (Serviceable.Build.isDemo)
            {
                return biome.canBePickedInDemo;
            }

            return biome.canBePicked;
        }

        public bool IsPlayable(Vector3Int cubicPos)
        {
            if (!InBounds(cubicPos))
            {
                return false;
            }

            return IsPlayable(GetField(cubicPos));
        }

        public bool IsPlayable(WorldField field)
        {
            // A field is playable only when it is neither a capital field nor a city, has no
            // modifier and no event, and is revealed.
            return !field.IsCapitalField()
                && !field.IsCity()
                && !HasModifier(field.CubicPos)
                && !HasEvent(field.CubicPos)
                && IsRevealed(field.CubicPos);
        }

        public bool IsCapital(Vector3Int cubicPos)
        {
            return cubicPos.CubicDistanceTo(Vector3Int.zero) <= Config.capitalRange;
        }

        public bool IsCity(Vector3Int cubicPos)
        {
            return State.cities.ContainsKey(cubicPos);
        }

        public bool IsRevealed(Vector3Int cubicPos, int extraOffset = 0)
        {
            // Both distance tests sit inside Any, so with no cities nothing is revealed, not even
            // near the centre. With a reveal distance of 2 plus 1 from perks, a city shows 3
            // fields; a capital range of 2 adds 2 more around the centre.
            return State.cities.Any(c =>
                cubicPos.CubicDistanceTo(c.Key) <= GetRevealDistance(extraOffset)
                || cubicPos.CubicDistanceToCenter() <= GetCapitalRevealDistance(extraOffset)
            );
        }

        private int GetRevealDistance(int extraOffset)
        {
            return Config.revealDistance
                + extraOffset
                + Serviceable.MetaStateService.Perks.bonusTownsVision;
        }

        private int GetCapitalRevealDistance(int extraOffset)
        {
            return GetRevealDistance(extraOffset)
                + Config.capitalRange
                + Serviceable.MetaStateService.Perks.bonusCapitalVision;
        }

        private void OnCycleEnded()
        {
            // Cities are destroyed on the map before the dictionary is filtered, because
            // afterwards their keys are gone.
            foreach (var pair in State.cities)
            {
                if (!IsCapital(pair.Key))
                {
                    FieldsMap[pair.Key].DestroyCity();
                }
            }

            foreach (var fieldState in State.fields.Values)
            {
                if (!IsCapital(fieldState.field))
                {
                    Serviceable.WorldStateService.ResetField(fieldState);
                }
            }

            State.cities = State.cities.Where(s => IsCapital(s.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
            Serviceable.MetaStateService.Economy.currentCycleExp = 0;
            Serviceable.MetaStateService.Economy.currentCycleMetaCurrencies.Clear();
            Serviceable.MetaStateService.Capital.currentCycleUnlockedUpgrades.Clear();
            State.townsNamesLeft.Clear();

            foreach (var pair in State.factions)
            {
                pair.Value.townsNamesLeft.Clear();
            }

            // The new seed replaces both the stored value and MapRNG, so the next cycle's map
            // draws from it.
            State.seed = GetCycleSeed();
            MapRNG = new System.Random(State.seed);
        }

        private int GetCycleSeed()
        {
            // While the tutorial is active, the next map uses a fixed seed from config instead of
            // a random one.
            if (!Serviceable.TutorialService.IsActive())
            {
                return RNG.Int();
            }

            return Serviceable.Settings.tutorialsConfig.postTutorialWorldMapSeed;
        }

        public bool IsFactionTarget(Vector3Int cubicPos)
        {
            return State.factions.Any(f => f.Value.targetField == cubicPos);
        }

        public FactionState GetFactionTargeting(Vector3Int cubicPos)
        {
            // First throws when no faction targets the field; IsFactionTarget answers the same
            // question without throwing.
            return State.factions.First(f => f.Value.targetField == cubicPos).Value;
        }

        public bool HasModifier(Vector3Int cubicPos)
        {
            return GetField(cubicPos).State.modifier.IsNotNone();
        }

        public bool HasEvent(Vector3Int cubicPos)
        {
            return GetField(cubicPos).State.worldEvent.IsNotNone();
        }

        public bool IsInfluencedByAnyModifier(Vector3Int cubicPos)
        {
            // True when any untaken field with a modifier lies within one step of the position,
            // the position itself included.
            foreach (WorldFieldState fieldState in State.fields.Values)
            {
                if (fieldState.taken)
                {
                    continue;
                }

                if (!fieldState.modifier.IsNotNone())
                {
                    continue;
                }

                if (fieldState.field.CubicDistanceTo(cubicPos) > 1)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        public void SetAsCity(Vector3Int cubicPos, int population, int score, FactionModel faction)
        {
            WorldCityState cityState = CreateCityState(cubicPos, population, score, faction);
            // Dictionary.Add throws on a position that is already a city. The city is stored
            // before OnNewCity fires, so subscribers find it in the world state.
            Serviceable.WorldStateService.WorldState.cities.Add(cubicPos, cityState);
            Serviceable.WorldBlackboardService.OnNewCity.OnNext(cityState);
        }

        /// <summary>
        /// A null faction gives a player city with a null faction name; startYear is the calendar's
        /// derived Year.
        /// </summary>
        public WorldCityState CreateCityState(Vector3Int cubicPos, int population, int score, FactionModel faction) => new()
        {
            field = cubicPos,
            startYear = Serviceable.WorldCalendarService.Year,
            population = population,
            score = score,
            faction = faction?.Name,
        };

        public bool IsFactionMatching(Vector3Int from, Vector3Int field)
        {
            return IsFactionMatching(GetField(from).State.faction, GetField(field));
        }

        public bool IsFactionMatching(string faction, WorldField field)
        {
            // Capital fields and untaken fields match any faction; a taken field matches only its
            // own faction.
            if (field.IsCapitalField())
            {
                return true;
            }

            if (!field.State.taken)
            {
                return true;
            }

            return field.State.faction == faction;
        }

        public bool CanReachEvent(WorldField field, string faction)
        {
            // Reachable when any neighbour of the event field has a path, rather than the event
            // field itself.
            return field.AdjacentFields.Any(f => HasAnyPathTo(f, faction));
        }

        public bool CanReachEvent(Vector3Int field, string faction)
        {
            return CanReachEvent(GetField(field), faction);
        }
    }
}
