/*
 * Sends workers to resource deposits for the active recipes and keeps one production record per
 * workplace. FindDeposit walks the active recipes from highest priority and returns the nearest
 * free deposit in range for the first recipe that has one, along with its good name.
 * StartProduction looks up the recipe for that good, stores the effect-adjusted product and starts
 * the timer. UpdateProduction advances records at each recipe's rate. FinishProduction applies the
 * worker's multiplier, resets the slot and returns the goods to the caller. Its range is shown
 * while it is placed and while it is picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.MapObjects;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[RequireComponent(typeof(GathererHutView), typeof(BuildingStorage))]
public class GathererHut : ProductionBuilding {
	public GathererHutState state;
	public GathererHutModel model;
	public GathererHutView view;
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

	public void SetUp(GathererHutModel model, GathererHutState state) {
		this.model = model;
		this.state = state;
		// Storage is bound to the goods collection in state, so stored goods are saved with the
		// hut.
		storage.SetUp(this, state.storage, GetStorageCapacity(model.storageCapacity));
	}

	public void Restore(GathererHutModel model, GathererHutState state) {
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
		ClearWorkers<GathererHut>();
		ClearCarts();
		// Goods left in the hut's storage move to main storage before its state is unregistered.
		GameMB.StorageService.Main.Store(state.storage);
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		// Picking shows the hut's range, and OnUnpick hides it again.
		view.ShowArea(this);
		GathererHutPanel.Instance.Show(this);
	}

	protected override void OnUnpick() => view.HideArea(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	/// <summary>
	/// Cancelling never reaches ShowPlaced, so the area shown when placing started is released
	/// here.
	/// </summary>
	protected override void OnPlacingCanceled() => view.HideArea(this);
	protected override void OnPlaced() => view.ShowPlaced(this);

	/// <summary>
	/// Idle with no workers or with every recipe switched off.
	/// </summary>
	protected override bool IsBuildingIdle() => CountWorkers() == 0 || !state.recipes.Any(r => r.active);

	public void SwitchProductionOf(RecipeState recipe) => recipe.active = !recipe.active;

	/// <summary>
	/// worker is a villager id. Its index in workers selects the production record, so the worker
	/// must be assigned here.
	/// </summary>
	public GathererHutProductionState GetProductionFor(int worker) => state.production[Array.IndexOf(state.workers, worker)];

	public override void UpdateProduction() =>
		UpdateProductions(state.production, p => GameMB.EffectsService.GetBuildingProductionRate(this, GetRecipe(p.recipe)));

	GathererHutRecipeModel GetRecipe(string name) => MB.Settings.GetGathererHutRecipe(name);

	/// <summary>
	/// Highest prio first. Ties keep list order because OrderByDescending is stable.
	/// </summary>
	IEnumerable<RecipeState> GetActiveRecipes() => state.recipes.Where(r => r.active).OrderByDescending(r => r.prio);

	// the nearest free deposit of the first active recipe (by priority) that has any in range
	public ResourceDeposit FindDeposit(out string good) {
		foreach (var recipe in GetActiveRecipes()) {
			good = GetRecipe(recipe.model).refGood.Name;
			// A good with no entry in AvailableDeposits is skipped rather than looked up, which
			// would throw.
			if (!GameMB.DepositsService.AvailableDeposits.ContainsKey(good)) {
				continue;
			}

			var deposit = GameMB.DepositsService.AvailableDeposits[good]
				.Where(d => !d.IsTaken && GameMB.DepositsService.InDistance(this, d))
				.OrderBy(d => (d.Position - Entrance).sqrMagnitude)
				.FirstOrDefault();

			if (deposit != null) {
				// The pick time is stamped only when a deposit is actually found.
				recipe.lastPicked = GameMB.GameTime;
				return deposit;
			}
		}

		// With no deposit for any active recipe, both the result and good are null.
		good = null;
		return null;
	}

	public GathererHutProductionState StartProduction(int workplace, string good) {
		// good must name a recipe of this hut, as FindDeposit returns. If none matches, First
		// throws InvalidOperationException.
		var recipe = state.recipes.Select(r => GetRecipe(r.model)).First(r => r.refGood.Name == good);
		var production = new GathererHutProductionState {
			worker = state.workers[workplace],
			recipe = recipe.Name,
			mainProduct = GameMB.EffectsService.GetProduction(this, recipe.refGood.ToGood(), recipe)
		};
		production.SetAsStarted(GameMB.GameTime, recipe.productionTime);
		state.production[workplace] = production;
		return production;
	}

	/// <summary>
	/// The goods are returned, not stored; the caller decides where they go.
	/// </summary>
	public Good FinishProduction(int workplace, Villager worker) {
		var production = state.production[workplace];
		production.multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		var product = production.mainProduct * production.multiplier;
		// A fresh empty record frees the workplace for its next start.
		state.production[workplace] = new GathererHutProductionState();
		ReportProduction(product, workplace, production.multiplier);
		return product;
	}

	/// <summary>
	/// Cancelling drops the record and yields no goods.
	/// </summary>
	public override void CancelProduction(int workplace) => state.production[workplace] = new GathererHutProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
		this.EnsureComponent(storage, out storage);
	}
}
}
