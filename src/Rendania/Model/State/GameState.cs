/*
 * Groups one game's state into public, separately typed sections. Each section is created by its
 * field initializer, so a new GameState never has a null section until code replaces one. The file
 * also defines the HostilitySource equality comparer that the OnDeserialized hooks in
 * PlayerState.cs use to rebuild their HostilitySource-keyed dictionaries.
 */
using System.Collections.Generic;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.View;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.State
{
    public class GameState
    {
        public BuildingsState buildings = new BuildingsState();
        public GameWorldState world = new GameWorldState();
        public ActorsState actors = new ActorsState();
        public GameStats stats = new GameStats();
        public BuildingsEffectsState buildingsEffects = new BuildingsEffectsState();
        public EffectsState effects = new EffectsState();
        public GameHookedEffectsState hookedEffects = new GameHookedEffectsState();
        public EngineState engine = new EngineState();
        public CameraState camera = new CameraState();
        public PrefsState prefs = new PrefsState();
        public GameplayState gameplay = new GameplayState();
        public OrdersState orders = new OrdersState();
        public GameObjectivesState gameObjectives = new GameObjectivesState();
        public TradeState trade = new TradeState();
        public ContentState content = new ContentState();
        public ConditionsState conditions = new ConditionsState();
        public ReputationRewardsState reputationRewards = new ReputationRewardsState();
        public NewcomersState newcomers = new NewcomersState();
        public TrendsState trends = new TrendsState();
        public EventsState events = new EventsState();
        public HostilityState hostility = new HostilityState();
        public SeasonalEffectsState seasonalEffects = new SeasonalEffectsState();
        public AltarChargesState altar = new AltarChargesState();
        public BlightActivationState blightActivation = new BlightActivationState();
        public TwitchGameState twitch = new TwitchGameState();
    }

    /// <summary>
    /// Value-type comparer, so each `new HostilitySourceComparer()` handed to ToDictionary carries
    /// no state. Equal sources always produce equal hashes, because Equals uses the type's own ==
    /// and GetHashCode uses the integer value.
    /// </summary>
    public struct HostilitySourceComparer : IEqualityComparer<HostilitySource>
    {
        public bool Equals(HostilitySource x, HostilitySource y)
        {
            return x == y;
        }

        public int GetHashCode(HostilitySource obj)
        {
            // The cast makes the hash the source's integer value, so distinct values hash apart
            // and lookups need no further mixing.
            return (int)obj;
        }
    }
}
