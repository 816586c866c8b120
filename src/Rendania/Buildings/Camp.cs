/*
 * Runs a camp, a production building whose workers gather natural resources into the camp's own
 * storage. FindResource gives a worker the nearest free resource in range that the camp's recipes
 * take and its mode allows. StartProduction picks the recipe by the resource's good and fills the
 * worker's slot, and FinishProduction applies the worker's multiplier, empties the slot and
 * reports the product. Production slots line up by index with state.workers.
 */
using System;
using System.Linq;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.MapObjects;
using Rendania.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings {
[RequireComponent(typeof(CampView), typeof(BuildingStorage))]
public class Camp : ProductionBuilding {
	public CampState state;
	public CampModel model;
	public CampView view;
	public BuildingStorage storage;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public override UpgradableBuildingState UpgradableState => state;
	public override UpgradableBuildingModel UpgradableModel => model;

	public override string Profession => model.profession.Name;
	public override int[] Workers => state.workers;
	public override WorkplaceModel[] Workplaces => model.workplaces;
	protected override ProductionBuildingView ProductionView => view;
	public override ProductionBuildingState ProductionBuildingState => state;

	public BuildingStorage ProductionStorage => storage;

	public void SetUp(CampModel model, CampState state) {
		this.model = model;
		this.state = state;
		// Setting up the storage also registers it with the storage service, using the
		// effect-adjusted capacity.
		storage.SetUp(this, state.storage, GetStorageCapacity(model.storageCapacity));
	}

	public void Restore(CampModel model, CampState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	protected override void Register() {
		GameMB.BuildingsService.Register(this);
		UpdateWorkersIndicator();
	}

	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

	protected override void RegisterState() => GameMB.StateService.Register(state);

	protected override void OnRemoved() {
		base.OnRemoved();
		ClearWorkers<Camp>();
		ClearCarts();
		// Goods still in the camp's storage move to the main storage before the state is
		// unregistered.
		GameMB.StorageService.Main.Store(state.storage);
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		CampPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	protected override bool IsBuildingIdle() => CountWorkers() == 0;

	public void SetMode(CampMode mode) => state.mode = mode;

	public CampProductionState GetProductionFor(int worker) => state.production[Array.IndexOf(state.workers, worker)];

	public override void UpdateProduction() =>
		UpdateProductions(state.production, p => GameMB.EffectsService.GetBuildingProductionRate(this, GetRecipe(p)));

	/// <summary>
	/// Looks the recipe up by name among the model's recipes; First throws if no recipe has the
	/// saved name.
	/// </summary>
	CampRecipeModel GetRecipe(ProductionState production) => model.recipes.First(r => r.Name == production.recipe);

	// the nearest resource one of this camp's recipes can take, that no other forager is going for
	public NaturalResource FindResource() {
		// Keeps recipes whose good has available resources and drops resources that are taken, out
		// of range or barred by the mode. The rest are ordered by squared distance to the
		// entrance, which gives the same order as distance; null when none remain.
		return model.recipes
			.Where(r => GameMB.ResourcesService.AvailableResources.ContainsKey(r.refGood.Name))
			.SelectMany(r => GameMB.ResourcesService.AvailableResources[r.refGood.Name])
			.Where(r => !r.IsTaken && GameMB.ResourcesService.InDistance(this, r) && IsAllowedByMode(r))
			.OrderBy(r => (r.Position - Entrance).sqrMagnitude)
			.FirstOrDefault();
	}

	/// <summary>
	/// OnlyMarked needs a mark, NoGlades skips resources next to a glade, NoGladesAndOnlyMarked
	/// needs both, OnlyMarkedGlades allows a resource next to a glade only if it is marked, and any
	/// other mode allows all.
	/// </summary>
	bool IsAllowedByMode(NaturalResource resource) {
		return state.mode switch {
			CampMode.OnlyMarked => resource.IsMarked,
			CampMode.NoGlades => !IsNextToGlade(resource),
			CampMode.NoGladesAndOnlyMarked => resource.IsMarked && !IsNextToGlade(resource),
			CampMode.OnlyMarkedGlades => !IsNextToGlade(resource) || resource.IsMarked,
			_ => true
		};
	}

	// taking a resource next to an unrevealed glade opens the glade
	static bool IsNextToGlade(NaturalResource resource) {
		var field = resource.Field;
		// Only the four edge neighbours are checked, not diagonals: for a resource at (5,5), these
		// are (5,6), (5,4), (4,5) and (6,5).
		return GameMB.GladesService.IsGlade(field + Vector2Int.up)
			|| GameMB.GladesService.IsGlade(field + Vector2Int.down)
			|| GameMB.GladesService.IsGlade(field + Vector2Int.left)
			|| GameMB.GladesService.IsGlade(field + Vector2Int.right);
	}

	public CampProductionState StartProduction(int workplace, NaturalResource resource) {
		var recipe = model.recipes.First(r => r.refGood.Name == resource.Model.RefGoodName);
		var production = new CampProductionState {
			worker = state.workers[workplace],
			recipe = recipe.Name,
			mainProduct = GameMB.EffectsService.GetProduction(this, recipe.refGood.ToGood(), recipe)
		};
		production.SetAsStarted(GameMB.GameTime, recipe.productionTime);
		// With the natural resources debug mode on, progress starts at 1 instead of 0.
		production.progress = DebugModes.NaturalResources ? 1 : 0;
		state.production[workplace] = production;
		return production;
	}

	public Good FinishProduction(int workplace, Villager worker) {
		var production = state.production[workplace];
		// The multiplier is taken for the worker who finishes, and the slot is reset to an empty
		// production before the product is reported.
		production.multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		var product = production.mainProduct * production.multiplier;
		state.production[workplace] = new CampProductionState();
		ReportProduction(product, workplace, production.multiplier);
		return product;
	}

	public override void CancelProduction(int workplace) => state.production[workplace] = new CampProductionState();

	public void Store(Good good) => storage.Store(good);

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
		this.EnsureComponent(storage, out storage);
	}
}
}
