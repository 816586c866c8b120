/*
 * Saved state of every building in a settlement, with one list per building kind and a few shared
 * lookup tables. Every collection is created empty instead of null, so a new state can be iterated
 * and appended to straight away. The dictionaries are all keyed by plain strings or ints and hold
 * workplace perks, global workshop limits, storage limits and recipe lists.
 */
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Model.State
{
    public class BuildingsState
    {
        public List<HouseState> houses = new List<HouseState>();
        public List<FarmState> farms = new List<FarmState>();
        public List<FarmfieldState> farmfields = new List<FarmfieldState>();
        public List<WorkshopState> workshops = new List<WorkshopState>();
        public List<MineState> mines = new List<MineState>();
        public List<RoadState> roads = new List<RoadState>();
        public List<StorageState> storages = new List<StorageState>();
        public List<HearthState> hearths = new List<HearthState>();
        public List<GathererHutState> gathererHuts = new List<GathererHutState>();
        public List<CampState> camps = new List<CampState>();
        public List<DecorationState> decorations = new List<DecorationState>();
        public List<InstitutionState> institutions = new List<InstitutionState>();
        public List<RelicState> relics = new List<RelicState>();
        public List<TradingPostState> tradingPosts = new List<TradingPostState>();
        public List<CollectorState> collectors = new List<CollectorState>();
        public List<AltarState> altars = new List<AltarState>();
        public List<BlightPostState> blightPosts = new List<BlightPostState>();
        public List<HydrantState> hydrants = new List<HydrantState>();
        public List<ExtractorState> extractors = new List<ExtractorState>();
        public List<RainCatcherState> rainCatchers = new List<RainCatcherState>();

        /// <summary>
        /// Perks are stored in two separate maps, one keyed by string and one keyed by int id, and
        /// nothing here keeps the two in step.
        /// </summary>
        public Dictionary<string, List<string>> workplacesPerks = new Dictionary<string, List<string>>();
        public Dictionary<int, List<string>> workplacesPerksById = new Dictionary<int, List<string>>();
        public Dictionary<string, int> workshopsGlobalLimits = new Dictionary<string, int>();
        public Dictionary<string, int> storageLimits = new Dictionary<string, int>();
        public Dictionary<string, List<string>> recipes = new Dictionary<string, List<string>>();
    }
}
