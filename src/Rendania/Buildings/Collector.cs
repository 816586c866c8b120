/*
 * Runs a staffed building whose workers produce goods from active recipes into the building's own
 * storage. SetUp binds the model and state and sizes the storage, and Restore does the same before
 * rebuilding the building from saved state. A worker takes the least recently used active recipe
 * from PickRecipe, and StartProduction fills that workplace's record with an effect-adjusted
 * product and a timer. UpdateProduction advances each record at its recipe's rate, and
 * FinishProduction applies the worker's multiplier, stores the goods and resets the slot. On
 * removal, workers and carts are cleared and the stored goods move to main storage.
 */
using System;
using System.Linq;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[RequireComponent(typeof(CollectorView), typeof(BuildingStorage))]
public class Collector : ProductionBuilding {
	public CollectorState state;
	public CollectorModel model;
	public CollectorView view;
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

	public void SetUp(CollectorModel model, CollectorState state) {
		this.model = model;
		this.state = state;
		// Storage is bound to the goods collection held in state, so stored goods are saved with
		// the building.
		storage.SetUp(this, state.storage, GetStorageCapacity(model.storageCapacity));
	}

	public void Restore(CollectorModel model, CollectorState state) {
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
		ClearWorkers<Collector>();
		ClearCarts();
		// Goods still in the building's storage move to main storage, so removing the building
		// loses none of them.
		GameMB.StorageService.Main.Store(state.storage);
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		CollectorPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	/// <summary>
	/// The building is idle when it has no workers or no active recipe. For example, two workers
	/// with every recipe switched off still count as idle.
	/// </summary>
	protected override bool IsBuildingIdle() => CountWorkers() == 0 || !state.recipes.Any(r => r.active);

	public void SwitchProductionOf(RecipeState recipe) => recipe.active = !recipe.active;

	public string GetProductionFor(CollectorRecipeModel recipe) => recipe.producedGood.Name;

	/// <summary>
	/// worker is a villager id. Its slot in workers gives the index into production, so the worker
	/// must be assigned here or the lookup index is -1.
	/// </summary>
	public CollectorProductionState GetProductionFor(int worker) => state.production[Array.IndexOf(state.workers, worker)];

	/// <summary>
	/// Each record's rate comes from its recipe name, resolved through settings and then the
	/// effects service.
	/// </summary>
	public override void UpdateProduction() =>
		UpdateProductions(state.production, p => GameMB.EffectsService.GetBuildingProductionRate(this, MB.Settings.GetCollectorRecipe(p.recipe)));

	// active recipes take turns: the one picked longest ago goes first
	public RecipeState PickRecipe() {
		// Recipes with lastPicked 5 and 2: the one at 2 is chosen and stamped with the current
		// time, so the other goes next. When values tie, OrderBy keeps list order.
		var recipe = state.recipes.Where(r => r.active).OrderBy(r => r.lastPicked).FirstOrDefault();
		if (recipe != null) {
			recipe.lastPicked = GameMB.GameTime;
		}

		return recipe;
	}

	public CollectorProductionState StartProduction(int workplace, RecipeState recipeState) {
		var recipe = MB.Settings.GetCollectorRecipe(recipeState.model);
		// The product is fixed through effects when work starts, and the worker's multiplier is
		// applied only at finish.
		var production = new CollectorProductionState {
			worker = state.workers[workplace],
			recipe = recipe.Name,
			product = GameMB.EffectsService.GetProduction(this, recipe.producedGood.ToGood(), recipe)
		};
		production.SetAsStarted(GameMB.GameTime, recipe.productionTime);
		state.production[workplace] = production;
		return production;
	}

	public void FinishProduction(int workplace, Villager worker) {
		var production = state.production[workplace];
		// The multiplier is stored on the record before the slot is replaced, and the same value
		// scales the stored goods and the report.
		production.multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		var product = production.product * production.multiplier;
		// A fresh empty record frees the workplace for its next StartProduction.
		state.production[workplace] = new CollectorProductionState();
		storage.Store(product);
		ReportProduction(product, workplace, production.multiplier);
	}

	/// <summary>
	/// Cancelling drops the record and yields no goods.
	/// </summary>
	public override void CancelProduction(int workplace) => state.production[workplace] = new CollectorProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
		this.EnsureComponent(storage, out storage);
	}
}
}
