/*
 * Defines per-game containers for actors, institution effects and player preferences. ActorsState
 * keeps one list per worker type and one for each cart type, plus string-keyed dictionaries of
 * per-race style floats and flags. BuildingsEffectsState and PrefsState are plain holders with no
 * logic.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters.Carts;
using Rendania.Characters.Villagers;
using Rendania.Controller.Generator;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.State
{
    public class ActorsState
    {
        /// <summary>
        /// Every worker and cart list starts empty, so counting or iterating them is valid on a
        /// fresh state.
        /// </summary>
        public List<VillagerState> villagers = new List<VillagerState>();
        public List<BuilderState> builders = new List<BuilderState>();
        public List<ClerkState> clerks = new List<ClerkState>();
        public List<FarmerState> farmers = new List<FarmerState>();
        public List<FireKeeperState> fireKeepers = new List<FireKeeperState>();
        public List<GathererState> gatherers = new List<GathererState>();
        public List<ForagerState> foragers = new List<ForagerState>();
        public List<MinerState> miners = new List<MinerState>();
        public List<WorkshopWorkerState> workshopWorkers = new List<WorkshopWorkerState>();
        public List<CollectorWorkerState> collectorWorkers = new List<CollectorWorkerState>();
        public List<ScoutState> scouts = new List<ScoutState>();
        public List<BlightFighterState> blightFighters = new List<BlightFighterState>();
        public List<GeologistState> geologists = new List<GeologistState>();
        public List<RainCatcherWorkerState> rainCatcherWorkers = new List<RainCatcherWorkerState>();

        public List<CartState> carts = new List<CartState>();
        public List<ProductionStorageCartState> storageCarts = new List<ProductionStorageCartState>();
        
        /// <summary>
        /// These dictionaries, and the nested ones below, have no initializer and are null on a new
        /// ActorsState. Indexing or enumerating them before assignment throws a
        /// NullReferenceException.
        /// </summary>
        public Dictionary<string, float> currentRacesResolve;
        public Dictionary<string, float> targetRacesResolve;
        public Dictionary<string, float> leavingProgress;
        public Dictionary<string, float> lastLeavingInProgress;
        public Dictionary<string, float> lastVillagerLeftTime;
        public Dictionary<string, float> racesReputationGains;
        /// <summary>
        /// Two-level map keyed by string and then by string again. Both levels must exist before an
        /// inner entry can be read or set.
        /// </summary>
        public Dictionary<string, Dictionary<string, ResolveEffectState>> raceResolveEffects;
        public Dictionary<string, Dictionary<string, bool>> consumptionPermits;
        public Dictionary<string, bool> rawFoodConsumptionPermits;
        /// <summary>
        /// Unlike the dictionaries above, globalResolveEffects and revealedRaces start empty rather
        /// than null.
        /// </summary>
        public Dictionary<string, ResolveEffectState> globalResolveEffects = new Dictionary<string, ResolveEffectState>();
        public List<string> revealedRaces = new List<string>();

        public string favoriteRace;
        /// <summary>
        /// Starts at -100 instead of 0, so at game time 0 the elapsed time since this value already
        /// reads 100.
        /// </summary>
        public float lastFavoringStopTime = -100f;
    }

    public class BuildingsEffectsState
    {
        public List<string> activeInstitutionsEffects = new List<string>();
    }

    public class PrefsState
    {
        public bool autoCollectTradeRoutes;
        public bool onlyAvailableTradeRoutes;

        public List<News> activeNews = new List<News>();
        
        /// <summary>
        /// allowedFuels and fuelsPriority start null, while activeNews starts as an empty list.
        /// </summary>
        public List<string> allowedFuels;
        public Dictionary<string, int> fuelsPriority;
    }
}
