/*
 * Keeps a running influence score for each faction, plus one entry for the player whose faction is
 * null, and turns the player's standing into meta-currency rewards at cycle end. On load it
 * creates the states if none exist, then listens on the world blackboard. Once factions are
 * enabled, each new city adds points from several sources. When cycle ending starts, rewards are
 * paid, the scores are dropped and fresh states are built that remember the previous winner. A
 * state's total is the sum of its per-source amounts, and every comparison, ratio and ordering
 * here is built on that sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public class InfluencesService : Service, IInfluencesService
    {
        /// <summary>
        /// Fires with no payload after a new city's scores are applied and after the cycle-end
        /// rebuild; listeners re-read the state through the public getters.
        /// </summary>
        public Subject<Unit> OnInfluenceChange { get; } = new();

        /// <summary>
        /// The list lives in the world state service and is changed in place here, so clearing and
        /// adding affect that shared list directly.
        /// </summary>
        private List<InfluenceState> Influences => Serviceable.WorldStateService.Influences;
        private InfluencesConfig Config => Serviceable.Settings.influencesConfig;

        protected override UniTask OnLoading()
        {
            // EnsureState runs before the subscriptions, so a city or cycle-end event handled here
            // finds the list already populated.
            EnsureState();
            PrepareForCycleEnd();
            return base.OnLoading();
        }

        private void PrepareForCycleEnd()
        {
            Serviceable.WorldBlackboardService.CycleEndingStarted
                .Subscribe(OnCycleEndStarted)
                .AddTo(destroyDisposables);

            Serviceable.WorldBlackboardService.OnNewCity
                .Subscribe(AddInfluenceForCity)
                .AddTo(destroyDisposables);
        }

        private void AddInfluenceForCity(WorldCityState city)
        {
            // Cities founded while factions are disabled add nothing, and nothing is added for
            // them later.
            if (!IsUnlocked())
            {
                return;
            }

            // Only FarthestTown is overwritten; the other sources accumulate under their own keys,
            // so this order does not change the totals.
            AddCityScoreInfluence(city);
            AddModifiersInfluence(city);
            AddFieldsInfluence(city);
            AddFarthestTownInfluence(city);

            DispatchChangeEvent();
        }

        private void AddCityScoreInfluence(WorldCityState city)
        {
            AddScore(city.faction, InfluenceSource.CityScore, city.score);
        }

        private void AddModifiersInfluence(WorldCityState city)
        {
            // Adds one reward per modifier name returned for the city's field; for example, two
            // modifiers with rewards 5 and 3 give +8.
            foreach (string modifierName in Serviceable.WorldStateService.GetModifiersInfluencing(city.field))
            {
                AddScore(
                    city.faction,
                    InfluenceSource.Modifier,
                    Serviceable.Settings.GetModifier(modifierName).influenceReward
                );
            }
        }

        private void AddFieldsInfluence(WorldCityState city)
        {
            // Pays the per-field amount for each neighbour whose state is not taken when the city
            // is founded; 4 free neighbours at 2 each add 8 under the FieldTaken source.
            foreach (WorldField field in Serviceable.WorldMapService.GetField(city.field).AdjacentFields)
            {
                if (!field.State.taken)
                {
                    AddScore(city.faction, InfluenceSource.FieldTaken, Config.influencePerFieldTaken);
                }
            }
        }

        private void AddFarthestTownInfluence(WorldCityState city)
        {
            // Replaces rather than adds, so the entry holds the value for the latest city that was
            // farthest when founded; 10 per field at cube distance 6 sets it to 60.
            if (IsFarthestTown(city))
            {
                SetScore(
                    city.faction,
                    InfluenceSource.FarthestTown,
                    Config.influenceForFarthestTownPerFieldDistance * city.field.CubicDistanceToCenter()
                );
            }
        }

        private bool IsFarthestTown(WorldCityState city)
        {
            // When raised by SetAsCity, the new city is already in the cities dictionary, hence
            // the self-exclusion. A same-faction city at an equal distance also disqualifies it,
            // so a tie leaves the old score in place.
            foreach (WorldCityState otherCity in Serviceable.WorldStateService.WorldState.cities.Values)
            {
                if (otherCity != city
                    && otherCity.faction == city.faction
                    && otherCity.field.CubicDistanceToCenter() >= city.field.CubicDistanceToCenter())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the source entry at zero on first use. The faction must already have a state
        /// from CreateNewState, because Find yields null otherwise. Player cities carry a null
        /// faction and land on the player's state.
        /// </summary>
        private void AddScore(string faction, InfluenceSource source, int amount)
        {
            Dictionary<InfluenceSource, int> influences = GetStateFor(faction).influencesAmounts;

            if (!influences.ContainsKey(source))
            {
                influences.Add(source, 0);
            }

            influences[source] += amount;
        }

        private void SetScore(string faction, InfluenceSource source, int amount)
        {
            Dictionary<InfluenceSource, int> influences = GetStateFor(faction).influencesAmounts;

            influences[source] = amount;
        }

        /// <summary>
        /// Order matters: the winner is read and rewards are granted while the old scores still
        /// exist, because both read Influences; only then is the list cleared. If the player leads,
        /// winningFaction is null and the new player state is flagged as previous winner.
        /// </summary>
        private void OnCycleEndStarted()
        {
            string winningFaction = GetWinner().faction;
            GrantRewards();
            Influences.Clear();
            CreateNewState(true, winningFaction);
            DispatchChangeEvent();
        }

        private void EnsureState()
        {
            if (Influences.Count > 0)
            {
                return;
            }

            CreateNewState(hasWinner: false, winningFaction: null);
        }

        /// <summary>
        /// hasWinner separates first creation, where no one is flagged, from the cycle-end rebuild,
        /// where a null winningFaction means the player won. A state is made for every configured
        /// faction, active or not.
        /// </summary>
        private void CreateNewState(bool hasWinner, string winningFaction)
        {
            Influences.Add(CreatePlayerState(hasWinner && winningFaction == null));

            foreach (FactionModel faction in Serviceable.Settings.factions)
            {
                Influences.Add(CreateFactionState(faction, hasWinner && winningFaction == faction.Name));
            }
        }

        private InfluenceState CreateFactionState(FactionModel faction, bool wasWinner) => new()
        {
            prevWinner = wasWinner,
            faction = faction.Name,
            seed = RNG.Int(),
            influencesAmounts = new Dictionary<InfluenceSource, int>(new InfluenceSourceComparer())
        };

        private InfluenceState CreatePlayerState(bool wasWinner) => new()
        {
            prevWinner = wasWinner,
            faction = null,
            seed = RNG.Int(),
            influencesAmounts = new Dictionary<InfluenceSource, int>(new InfluenceSourceComparer())
        };

        private void DispatchChangeEvent()
        {
            OnInfluenceChange.OnNext(Unit.Default);
        }

        private void GrantRewards()
        {
            foreach (MetaCurrency currency in CalculatePlayerRewards())
            {
                Serviceable.MetaEconomyService.Add(currency);
            }
        }

        /// <summary>
        /// Wraps each currency pair gathered this cycle in a MetaCurrency and scales it by one
        /// shared multiplier. It reads live state, so a call before the cycle-end reset shows the
        /// pending reward.
        /// </summary>
        public List<MetaCurrency> CalculatePlayerRewards()
        {
            float multiplier = CalculatePlayerRewardsMultiplier();

            return Serviceable.MetaStateService.Economy.currentCycleMetaCurrencies.Select(
                pair => new MetaCurrency(pair) * multiplier
            ).ToList();
        }

        private float CalculatePlayerRewardsMultiplier()
        {
            // Counts active non-player factions whose total is at most the player's, so ties count
            // as beaten. The count indexes RewardsForBeatingFactions, clamped to the last entry:
            // with four entries, beating 6 factions still reads index 3.
            int beaten = 0;
            int playerInfluence = GetInfluenceFor(GetPlayersInfluence());

            foreach (InfluenceState state in Influences)
            {
                if (IsFactionActive(state)
                    && state.faction.IsNotNone()
                    && GetInfluenceFor(state) <= playerInfluence)
                {
                    beaten++;
                }
            }

            return Config.RewardsForBeatingFactions[Mathf.Min(beaten, Config.RewardsForBeatingFactions.Length - 1)];
        }

        public float GetInfluencesRatio(InfluenceState state)
        {
            // Scores a state against the leader's total; 50 against a top score of 200 gives 0.25.
            // When the top total is zero or below, every state gets 0 instead of a division.
            float highestScore = GetHighestScore();

            if (highestScore <= 0)
            {
                return 0;
            }

            return GetInfluenceFor(state) / highestScore;
        }

        private int GetHighestScore()
        {
            return GetInfluenceFor(GetWinner());
        }

        private InfluenceState GetWinner()
        {
            // OnCycleEndStarted treats the faction of this state as the winner, which is null when
            // it is the player.
            return Influences.MaxBy(GetInfluenceFor);
        }

        public InfluenceState GetPlayersInfluence()
        {
            return Influences.Find(i => i.faction.IsNone());
        }

        private InfluenceState GetStateFor(string faction)
        {
            return Influences.Find(i => i.faction == faction);
        }

        public int GetInfluenceFor(InfluenceState state)
        {
            return state.influencesAmounts.Values.Sum();
        }

        public bool IsFactionActive(InfluenceState state)
        {
            // The player always counts as active. A faction counts once finishedCycles reaches its
            // cyclesToStart, so with cyclesToStart 2 it joins after two finished cycles.
            if (state.faction.IsNone())
            {
                return true;
            }

            return Serviceable.WorldStateService.WorldState.finishedCycles
                >= Serviceable.Settings.GetFaction(state.faction).cyclesToStart;
        }

        public IEnumerable<InfluenceState> GetOrderedStates()
        {
            // Highest total comes first; on equal totals the previous winner sorts ahead, because
            // true orders above false.
            return Influences
                .OrderByDescending(GetInfluenceFor)
                .ThenByDescending(i => i.prevWinner);
        }

        private bool IsUnlocked()
        {
            return Serviceable.MetaPerksService.AreFactionsEnabled();
        }
    }
}
