/*
 * Maps each building model type to its component and state type. Create takes a new unique id and
 * the current construction cost, instantiates the model's prefab as the component type and calls
 * SetUp with a new state; production buildings also get their initial recipes. RestoreAll walks
 * each saved state list, resolves the models by name and calls Restore on a new instance. A model
 * type with no matching arm throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services
{
    // Makes the buildings from their models' prefabs: a new one with its fresh state, the ones of a saved game
    // from their states, and the ones a game gets completed at once (the first hearth, the buildings of a glade).
    public static class BuildingsFactory
    {
        public static Building Create(BuildingModel model)
        {
            var id = Serviceable.StateService.GetUniqueId();
            // The cost is computed once here and stored in the new state.
            var cost = Serviceable.ConstructionService.GetConstructionCostFor(model);

            // The first matching arm wins, so a model type deriving from another listed type takes
            // the earlier arm.
            return model switch
            {
                HouseModel m => Spawn<House>(m, b => b.SetUp(m, new HouseState(m, id, 0, cost))),
                FarmModel m => Spawn<Farm>(m, b => b.SetUp(m, new FarmState(m, id, 0, cost) { recipes = Serviceable.RecipesService.CreateInitialRecipes(m.Name) })),
                FarmfieldModel m => Spawn<Farmfield>(m, b => b.SetUp(m, new FarmfieldState(m, id, 0, cost))),
                WorkshopModel m => Spawn<Workshop>(m, b => b.SetUp(m, new WorkshopState(m, id, 0, cost) { recipes = Serviceable.RecipesService.CreateIntialWorkshopRecipes(m) })),
                MineModel m => Spawn<Mine>(m, b => b.SetUp(m, new MineState(m, id, 0, cost) { recipes = Serviceable.RecipesService.CreateInitialRecipes(m.Name) })),
                RoadModel m => Spawn<Road>(m, b => b.SetUp(m, new RoadState(m, id, 0, cost))),
                StorageModel m => Spawn<Storage>(m, b => b.SetUp(m, new StorageState(m, id, 0, cost))),
                HearthModel m => Spawn<Hearth>(m, b => b.SetUp(m, new HearthState(m, id, 0, cost))),
                GathererHutModel m => Spawn<GathererHut>(m, b => b.SetUp(m, new GathererHutState(m, id, 0, cost) { recipes = Serviceable.RecipesService.CreateInitialRecipes(m.Name) })),
                CampModel m => Spawn<Camp>(m, b => b.SetUp(m, new CampState(m, id, 0, cost))),
                DecorationModel m => Spawn<Decoration>(m, b => b.SetUp(m, new DecorationState(m, id, 0, cost))),
                InstitutionModel m => Spawn<Institution>(m, b => b.SetUp(m, new InstitutionState(m, id, 0, cost))),
                RelicModel m => Spawn<Relic>(m, b => b.SetUp(m, new RelicState(m, id, 0, cost, b.GetDifficulty(m).RequriedGoods.Length))),
                TradingPostModel m => Spawn<TradingPost>(m, b => b.SetUp(m, new TradingPostState(m, id, 0, cost))),
                CollectorModel m => Spawn<Collector>(m, b => b.SetUp(m, new CollectorState(m, id, 0, cost) { recipes = Serviceable.RecipesService.CreateInitialRecipes(m.Name) })),
                AltarModel m => Spawn<Altar>(m, b => b.SetUp(m, new AltarState(m, id, 0, cost))),
                BlightPostModel m => Spawn<BlightPost>(m, b => b.SetUp(m, new BlightPostState(m, id, 0, cost) { recipes = Serviceable.RecipesService.CreateIntialBlightPostRecipes(m) })),
                HydrantModel m => Spawn<Hydrant>(m, b => b.SetUp(m, new HydrantState(m, id, 0, cost))),
                ExtractorModel m => Spawn<Extractor>(m, b => b.SetUp(m, new ExtractorState(m, id, 0, cost))),
                RainCatcherModel m => Spawn<RainCatcher>(m, b => b.SetUp(m, new RainCatcherState(m, id, 0, cost))),
                _ => throw new ArgumentException($"No building can be made of {model.Name}")
            };
        }

        // placed at the field and finished at once, as if it had been built there now
        public static Building CreateCompleted(BuildingModel model, Vector2Int field)
        {
            var building = Create(model);
            building.SetPosition(field.ToWorld());
            // placedTime is stamped before MakeBuildingCompleted runs.
            building.BuildingState.placedTime = Serviceable.GameTime;
            building.MakeBuildingCompleted();
            return building;
        }

        // the objects of a glade's list, completed at their fields; the glade no longer holds them
        public static void CreateCompleted(List<GladeObjectState> objects, Func<string, BuildingModel> getModel)
        {
            // Iterating a copy lets each object be removed from the list right after its building
            // is made. If building one of them throws, that object and the ones after it stay in
            // the list.
            foreach (var gladeObject in objects.ToList())
            {
                CreateCompleted(getModel(gladeObject.name), gladeObject.field);
                objects.Remove(gladeObject);
            }
        }

        public static void RestoreAll(BuildingsState state)
        {
            // Buildings are instantiated type by type in the order of these calls.
            Restore<HouseModel, HouseState, House>(state.houses, (b, m, s) => b.Restore(m, s));
            Restore<FarmModel, FarmState, Farm>(state.farms, (b, m, s) => b.Restore(m, s));
            Restore<FarmfieldModel, FarmfieldState, Farmfield>(state.farmfields, (b, m, s) => b.Restore(m, s));
            Restore<WorkshopModel, WorkshopState, Workshop>(state.workshops, (b, m, s) => b.Restore(m, s));
            Restore<MineModel, MineState, Mine>(state.mines, (b, m, s) => b.Restore(m, s));
            Restore<RoadModel, RoadState, Road>(state.roads, (b, m, s) => b.Restore(m, s));
            Restore<StorageModel, StorageState, Storage>(state.storages, (b, m, s) => b.Restore(m, s));
            Restore<HearthModel, HearthState, Hearth>(state.hearths, (b, m, s) => b.Restore(m, s));
            Restore<GathererHutModel, GathererHutState, GathererHut>(state.gathererHuts, (b, m, s) => b.Restore(m, s));
            Restore<CampModel, CampState, Camp>(state.camps, (b, m, s) => b.Restore(m, s));
            Restore<DecorationModel, DecorationState, Decoration>(state.decorations, (b, m, s) => b.Restore(m, s));
            Restore<InstitutionModel, InstitutionState, Institution>(state.institutions, (b, m, s) => b.Restore(m, s));
            // Relic states resolve their models through GetRelic instead of GetBuilding.
            Restore<RelicModel, RelicState, Relic>(state.relics, (b, m, s) => b.Restore(m, s), Serviceable.Settings.GetRelic);
            Restore<TradingPostModel, TradingPostState, TradingPost>(state.tradingPosts, (b, m, s) => b.Restore(m, s));
            Restore<CollectorModel, CollectorState, Collector>(state.collectors, (b, m, s) => b.Restore(m, s));
            Restore<AltarModel, AltarState, Altar>(state.altars, (b, m, s) => b.Restore(m, s));
            Restore<BlightPostModel, BlightPostState, BlightPost>(state.blightPosts, (b, m, s) => b.Restore(m, s));
            Restore<HydrantModel, HydrantState, Hydrant>(state.hydrants, (b, m, s) => b.Restore(m, s));
            Restore<ExtractorModel, ExtractorState, Extractor>(state.extractors, (b, m, s) => b.Restore(m, s));
            Restore<RainCatcherModel, RainCatcherState, RainCatcher>(state.rainCatchers, (b, m, s) => b.Restore(m, s));
        }

        static void Restore<TModel, TState, TBuilding>(List<TState> states, Action<TBuilding, TModel, TState> restore,
            Func<string, BuildingModel> getModel = null)
            where TModel : BuildingModel where TState : BuildingState where TBuilding : Building
        {
            // A copy of the list is iterated, so restore can change the saved list without
            // breaking the loop.
            foreach (var state in states.ToList())
            {
                // The cast throws InvalidCastException when the saved name resolves to a model of
                // another type.
                var model = (TModel)(getModel ?? Serviceable.Settings.GetBuilding)(state.model);
                restore(UnityEngine.Object.Instantiate((TBuilding)model.Prefab), model, state);
            }
        }

        static T Spawn<T>(BuildingModel model, Action<T> setUp) where T : Building
        {
            // The prefab is cloned as the component type, and SetUp runs before the building is
            // returned.
            var building = UnityEngine.Object.Instantiate((T)model.Prefab);
            setUp(building);
            return building;
        }
    }
}
