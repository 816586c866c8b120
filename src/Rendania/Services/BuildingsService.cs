/*
 * Keeps an index of the settlement's buildings, kind by kind, and creates the first ones on
 * loading. Loading restores the saved buildings from the state; a game that was not loaded also
 * gets its starting hearth and main storage. Once the other services have loaded, the buildings
 * and relics of each discovered glade are created, and each glade revealed later gets the same.
 * The public Register and Unregister calls keep each per-kind dictionary, the shared Buildings
 * map, and the production and blight lists in step. Constructions are kept apart, in Constructions
 * and in eleven priority buckets.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.State;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    // Makes the settlement's buildings when the game loads (the saved ones, or the first hearth of a new game) and
    // the buildings of every revealed glade, and tracks the constructions and the finished buildings of each kind.
    public class BuildingsService : GameService, IBuildingsService
    {
        // the construction priorities the priority panels offer
        const int MinPriority = -5;
        /// <summary>
        /// Together with MinPriority this gives 5 - (-5) + 1 = 11 buckets in OrderedConstruction.
        /// ChangePriorityTo clamps every new priority into this range.
        /// </summary>
        const int MaxPriority = 5;

        /// <summary>
        /// Filled by the generic Register whenever the registered building is also a
        /// ProductionBuilding, and emptied the same way by Unregister.
        /// </summary>
        public List<ProductionBuilding> ProductionBuildings { get; } = new List<ProductionBuilding>();
        /// <summary>
        /// Holds the non-null result of GetBuildingBlight for each registered building that has
        /// one.
        /// </summary>
        public List<BuildingBlight> BuildingsBlights { get; } = new List<BuildingBlight>();

        /// <summary>
        /// Every registered finished building of any kind, keyed by Id. Each building also sits in
        /// the dictionary of its own kind below, and the generic Register and Unregister change
        /// both together.
        /// </summary>
        public Dictionary<int, Building> Buildings { get; } = new Dictionary<int, Building>();
        /// <summary>
        /// Holds buildings still under construction. These are not in Buildings, so HasBuilding is
        /// false for them and GetBuildingOrConstruction falls back to this map.
        /// </summary>
        public Dictionary<int, Building> Constructions { get; } = new Dictionary<int, Building>();

        /// <summary>
        /// One dictionary per kind. Each is filled only through its own Register overload, so a
        /// building is found only under the kind it was registered as.
        /// </summary>
        public Dictionary<int, House> Houses { get; } = new Dictionary<int, House>();
        public Dictionary<int, Farm> Farms { get; } = new Dictionary<int, Farm>();
        public Dictionary<int, Farmfield> Farmfields { get; } = new Dictionary<int, Farmfield>();
        public Dictionary<int, Workshop> Workshops { get; } = new Dictionary<int, Workshop>();
        public Dictionary<int, Mine> Mines { get; } = new Dictionary<int, Mine>();
        public Dictionary<int, Road> Roads { get; } = new Dictionary<int, Road>();
        public Dictionary<int, Storage> Storages { get; } = new Dictionary<int, Storage>();
        public Dictionary<int, Hearth> Hearths { get; } = new Dictionary<int, Hearth>();
        public Dictionary<int, GathererHut> GathererHuts { get; } = new Dictionary<int, GathererHut>();
        public Dictionary<int, Camp> Camps { get; } = new Dictionary<int, Camp>();
        public Dictionary<int, Decoration> Decorations { get; } = new Dictionary<int, Decoration>();
        public Dictionary<int, Institution> Institutions { get; } = new Dictionary<int, Institution>();
        public Dictionary<int, Relic> Relics { get; } = new Dictionary<int, Relic>();
        public Dictionary<int, TradingPost> TradingPosts { get; } = new Dictionary<int, TradingPost>();
        public Dictionary<int, Collector> Collectors { get; } = new Dictionary<int, Collector>();
        public Dictionary<int, Altar> Altars { get; } = new Dictionary<int, Altar>();
        public Dictionary<int, BlightPost> BlightPosts { get; } = new Dictionary<int, BlightPost>();
        public Dictionary<int, Hydrant> Hydrants { get; } = new Dictionary<int, Hydrant>();
        public Dictionary<int, Extractor> Extractors { get; } = new Dictionary<int, Extractor>();
        public Dictionary<int, RainCatcher> RainCatchers { get; } = new Dictionary<int, RainCatcher>();

        // the constructions by priority, the highest first
        public List<Building>[] OrderedConstruction { get; } =
            Enumerable.Range(0, MaxPriority - MinPriority + 1).Select(_ => new List<Building>()).ToArray();

        /// <summary>
        /// The state, biome, map generation and map services must be ready before loading, because
        /// loading reads the saved buildings, the world origin and the biome's starting models.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.BiomeService,
            Serviceable.MapGenerationService,
            Serviceable.MapService,
        };

        /// <summary>
        /// The order matters: saved buildings are restored first, then a new game gets its starting
        /// buildings, and glade setup is deferred until the services have loaded.
        /// </summary>
        protected override UniTask OnLoading()
        {
            // On a new game this receives the state's buildings list, which may hold nothing yet.
            BuildingsFactory.RestoreAll(Serviceable.StateService.Buildings);
            // Only a game that was not loaded gets the starting buildings, so a loaded save never
            // receives a second hearth and storage.
            if (!Serviceable.WasLoaded)
                CreateInitialBuildings();

            // GladesService is not among the dependencies, so the glades are read only from this
            // callback rather than directly during loading.
            AddServicesLoadingCallback(SetUpGlades);
            return base.OnLoading();
        }

        // the biome's initial buildings: the hearth at the origin, the main storage beside it
        void CreateInitialBuildings()
        {
            // The starting hearth goes on the world origin and the storage goes next to it. For
            // example, an origin of (10, 10) puts the storage at (6, 10).
            var origin = Serviceable.StateService.World.origin;
            BuildingsFactory.CreateCompleted(Serviceable.Biome.mainHearth, origin);
            BuildingsFactory.CreateCompleted(Serviceable.Biome.mainStorage, origin + MainStorageOffset);
        }

        /// <summary>
        /// Four fields along negative x from the hearth's origin field.
        /// </summary>
        static readonly Vector2Int MainStorageOffset = new Vector2Int(-4, 0);

        void SetUpGlades()
        {
            // Handles the glades already discovered when loading ends, which includes those saved
            // as discovered.
            foreach (var glade in Serviceable.GladesService.Glades.Where(g => g.wasDiscovered))
                CreateGladeBuildings(glade);

            // Glades revealed from now on get their buildings as the event fires. AddTo ties the
            // subscription to destroyDisposables.
            Serviceable.GladesService.OnGladeRevealed.Subscribe(CreateGladeBuildings).AddTo(destroyDisposables);
        }

        void CreateGladeBuildings(GladeState glade)
        {
            // A glade's buildings and its relics are created already completed. Each is resolved
            // through the settings lookup that matches it.
            BuildingsFactory.CreateCompleted(glade.buildings, Serviceable.Settings.GetBuilding);
            BuildingsFactory.CreateCompleted(glade.relics, Serviceable.Settings.GetRelic);
        }

        #region Register

        /// <summary>
        /// Dictionary.Add throws on an Id that is already present. The state's constructionPriority
        /// must lie between -5 and 5 so that GetPriorityList finds a bucket.
        /// </summary>
        public void RegisterConstruction(Building building)
        {
            Constructions.Add(building.Id, building);
            GetPriorityList(building.BuildingState.constructionPriority).Add(building);
        }

        /// <summary>
        /// Each overload passes its kind's dictionary to the generic Register, which also fills the
        /// shared maps and lists.
        /// </summary>
        public void Register(House house) => Register(Houses, house);
        public void Register(Farm farm) => Register(Farms, farm);
        public void Register(Farmfield field) => Register(Farmfields, field);
        public void Register(Workshop workshop) => Register(Workshops, workshop);
        public void Register(Mine mine) => Register(Mines, mine);
        public void Register(Road road) => Register(Roads, road);
        public void Register(Storage storage) => Register(Storages, storage);
        public void Register(Hearth hearth) => Register(Hearths, hearth);
        public void Register(GathererHut gathererHut) => Register(GathererHuts, gathererHut);
        public void Register(Camp camps) => Register(Camps, camps);
        public void Register(Institution institution) => Register(Institutions, institution);
        public void Register(Relic relic) => Register(Relics, relic);
        public void Register(TradingPost tradingPost) => Register(TradingPosts, tradingPost);
        public void Register(Collector collector) => Register(Collectors, collector);
        public void Register(Altar altar) => Register(Altars, altar);
        public void Register(BlightPost post) => Register(BlightPosts, post);
        public void Register(Hydrant hydrant) => Register(Hydrants, hydrant);
        public void Register(Extractor extractor) => Register(Extractors, extractor);
        public void Register(RainCatcher rainCatcher) => Register(RainCatchers, rainCatcher);

        /// <summary>
        /// Decorations are also registered with DecorationsService, in addition to the indexes
        /// here.
        /// </summary>
        public void Register(Decoration decoration)
        {
            Register(Decorations, decoration);
            Serviceable.GameServices.DecorationsService.Register(decoration);
        }

        /// <summary>
        /// The assertion runs only in the debug assertions mode. Without it, a duplicate Id still
        /// makes Dictionary.Add throw, and that happens on the per-kind map before Buildings is
        /// touched.
        /// </summary>
        void Register<T>(Dictionary<int, T> buildings, T building) where T : Building
        {
            if (DebugModes.Assertions)
                Assert.IsFalse(Buildings.ContainsKey(building.Id), $"{building} is already registered");

            buildings.Add(building.Id, building);
            Buildings.Add(building.Id, building);

            // A production building is listed here as well as under its own kind.
            if (building is ProductionBuilding productionBuilding)
                ProductionBuildings.Add(productionBuilding);

            // GetBuildingBlight is called twice, and the second result is what gets stored.
            if (building.GetBuildingBlight() != null)
                BuildingsBlights.Add(building.GetBuildingBlight());
        }

        /// <summary>
        /// The bucket is chosen by the priority held now. A priority changed in the state without
        /// going through ChangePriorityTo therefore leaves the building in its old bucket. Removing
        /// an Id that is not present does nothing.
        /// </summary>
        public void UnregisterConstruction(Building building)
        {
            Constructions.Remove(building.Id);
            GetPriorityList(building.BuildingState.constructionPriority).Remove(building);
        }

        public void Unregister(House house) => Unregister(Houses, house);
        public void Unregister(Farm farm) => Unregister(Farms, farm);
        public void Unregister(Farmfield field) => Unregister(Farmfields, field);
        public void Unregister(Workshop workshop) => Unregister(Workshops, workshop);
        public void Unregister(Mine mine) => Unregister(Mines, mine);
        public void Unregister(Road road) => Unregister(Roads, road);
        public void Unregister(Storage storage) => Unregister(Storages, storage);
        public void Unregister(Hearth hearth) => Unregister(Hearths, hearth);
        public void Unregister(GathererHut gathererHut) => Unregister(GathererHuts, gathererHut);
        public void Unregister(Camp camp) => Unregister(Camps, camp);
        public void Unregister(Institution institution) => Unregister(Institutions, institution);
        public void Unregister(Relic relic) => Unregister(Relics, relic);
        public void Unregister(TradingPost tradingPost) => Unregister(TradingPosts, tradingPost);
        public void Unregister(Collector collector) => Unregister(Collectors, collector);
        public void Unregister(Altar altar) => Unregister(Altars, altar);
        public void Unregister(BlightPost post) => Unregister(BlightPosts, post);
        public void Unregister(Hydrant hydrant) => Unregister(Hydrants, hydrant);
        public void Unregister(Extractor extractor) => Unregister(Extractors, extractor);
        public void Unregister(RainCatcher rainCatcher) => Unregister(RainCatchers, rainCatcher);

        /// <summary>
        /// Removes the decoration from DecorationsService as well, matching Register.
        /// </summary>
        public void Unregister(Decoration decoration)
        {
            Unregister(Decorations, decoration);
            Serviceable.GameServices.DecorationsService.Unregister(decoration);
        }

        /// <summary>
        /// Dictionary.Remove and List.Remove do nothing for entries that are not present, so with
        /// assertions off a second unregister passes silently.
        /// </summary>
        void Unregister<T>(Dictionary<int, T> buildings, T building) where T : Building
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(Buildings.ContainsKey(building.Id), $"{building} is not registered");

            buildings.Remove(building.Id);
            Buildings.Remove(building.Id);

            if (building is ProductionBuilding productionBuilding)
                ProductionBuildings.Remove(productionBuilding);

            if (building.GetBuildingBlight() != null)
                BuildingsBlights.Remove(building.GetBuildingBlight());
        }

        #endregion

        #region Getters

        /// <summary>
        /// Finished buildings only. A construction's Id is not found here.
        /// </summary>
        public Building GetBuilding(int id) => Get(Buildings, id);
        public Building GetConstruction(int id) => Get(Constructions, id);
        /// <summary>
        /// An Id in neither map reaches GetConstruction, whose indexer throws KeyNotFoundException.
        /// </summary>
        public Building GetBuildingOrConstruction(int id) => HasBuilding(id) ? GetBuilding(id) : GetConstruction(id);
        public House GetHouse(int id) => Get(Houses, id);
        public Farm GetFarm(int id) => Get(Farms, id);
        public Farmfield GetFarmfield(int id) => Get(Farmfields, id);
        public Workshop GetWorkshop(int id) => Get(Workshops, id);
        public Mine GetMine(int id) => Get(Mines, id);
        public Road GetRoad(int id) => Get(Roads, id);
        public Storage GetStorage(int id) => Get(Storages, id);
        public Hearth GetHearth(int id) => Get(Hearths, id);
        public GathererHut GetGathererHut(int id) => Get(GathererHuts, id);
        public Camp GetCamp(int id) => Get(Camps, id);
        public Decoration GetDecoration(int id) => Get(Decorations, id);
        public Institution GetInstitution(int id) => Get(Institutions, id);
        public Relic GetRelic(int id) => Get(Relics, id);
        public TradingPost GetTradingPost(int id) => Get(TradingPosts, id);
        public Collector GetCollector(int id) => Get(Collectors, id);
        public Altar GetAltar(int id) => Get(Altars, id);
        public BlightPost GetBlightPost(int id) => Get(BlightPosts, id);
        public Hydrant GetHydrant(int id) => Get(Hydrants, id);
        public Extractor GetExtractor(int id) => Get(Extractors, id);
        public RainCatcher GetRainCatcher(int id) => Get(RainCatchers, id);

        /// <summary>
        /// With assertions on, a missing Id fails with the kind and Id in the message. Otherwise
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        T Get<T>(Dictionary<int, T> buildings, int id) where T : Building
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(buildings.ContainsKey(id), $"Can't find {typeof(T).Name} of id {id}");

            return buildings[id];
        }

        // the finished buildings and the constructions of the model, in the order they were made
        public List<Building> GetBuildings(string model) => Buildings.Values
            .Concat(Constructions.Values)
            .Where(b => b.BuildingModel.Name == model)
            .OrderBy(b => b.Id)
            .ToList();

        /// <summary>
        /// Constructions are counted by default. For example, two finished farms and one under
        /// construction give 3, or 2 when includeConstructions is false.
        /// </summary>
        public int GetBuildingAmount(BuildingModel model, bool includeConstructions = true) =>
            Buildings.Values.Count(b => b.BuildingModel == model)
            + (includeConstructions ? Constructions.Values.Count(b => b.BuildingModel == model) : 0);

        /// <summary>
        /// True only for finished, registered buildings.
        /// </summary>
        public bool HasBuilding(int id) => Buildings.ContainsKey(id);

        // the hearth a game starts with, the first building of the settlement
        public Hearth GetMainHearth() => Hearths.Values.OrderBy(h => h.Id).First();

        #endregion

        #region Priorities

        /// <summary>
        /// The building must leave the bucket of its old priority before the state changes, or it
        /// would stay listed there. For example, a newPrio of 8 is clamped to 5 and goes to bucket
        /// 0.
        /// </summary>
        public void ChangePriorityTo(Building building, int newPrio)
        {
            GetPriorityList(building.BuildingState.constructionPriority).Remove(building);
            building.BuildingState.constructionPriority = Mathf.Clamp(newPrio, MinPriority, MaxPriority);
            GetPriorityList(building.BuildingState.constructionPriority).Add(building);
        }

        // every construction of the same building gets the priority
        public void ChangeGlobalPriorityTo(Building building, int newPrio)
        {
            // Reaches every construction of the same model, including the given building itself
            // when it is a construction. Finished buildings of the model are not changed.
            foreach (var construction in Constructions.Values.Where(c => c.BuildingModel == building.BuildingModel).ToList())
                ChangePriorityTo(construction, newPrio);
        }

        /// <summary>
        /// Turns a priority into a bucket index so that the highest comes first: 5 maps to 0, 0 to
        /// 5 and -5 to 10.
        /// </summary>
        List<Building> GetPriorityList(int priority) => OrderedConstruction[MaxPriority - priority];

        #endregion
    }
}
