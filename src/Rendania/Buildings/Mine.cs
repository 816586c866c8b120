/*
 * A mine whose recipes take turns by when each was last picked, counting only active recipes with
 * their ore under the mine. A worker's cycle runs StartProduction, then the slow update advances
 * it at the building's production rate, then FinishProduction turns it into the multiplied product
 * and clears the workplace. SetUp or Restore must come first, and the production array must match
 * the model's workplaces, since every workplace index reads both.
 */
using System;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Stands on ore: its miners produce the goods of the recipes whose ore lies under the mine.
[RequireComponent(typeof(MineView))]
public class Mine : ProductionBuilding {
	public MineState state;
	public MineModel model;
	public MineView view;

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

	public void SetUp(MineModel model, MineState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(MineModel model, MineState state) {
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
		ClearWorkers<Mine>();
		ClearCarts();
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		UI.SimplePanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	public bool CanGather(OreModel ore) => model.recipes.Any(r => r.ore == ore);

	/// <summary>
	/// Matches any ore under the mine by its model.
	/// </summary>
	bool HasOreFor(MineRecipeModel recipe) => GameMB.OreService.GetOreUnder(this).Any(o => o.Model == recipe.ore);

	/// <summary>
	/// Passes false, so checking for idleness does not change the recipes' turns.
	/// </summary>
	protected override bool IsBuildingIdle() => CountWorkers() == 0 || PickRecipe(false) == null;

	/// <summary>
	/// Each production advances at the rate for its own recipe.
	/// </summary>
	public override void UpdateProduction() =>
		UpdateProductions(state.production, p => GameMB.EffectsService.GetBuildingProductionRate(this, GetRecipe(p.recipe)));

	/// <summary>
	/// First throws when no recipe has the name, for example a saved recipe name that the model
	/// lacks.
	/// </summary>
	MineRecipeModel GetRecipe(string name) => model.recipes.First(r => r.Name == name);

	// active recipes with ore under the mine take turns: the one picked longest ago goes first
	public MineRecipeModel PickRecipe(bool markAsPicked = true) {
		// For example, with two active recipes last picked at 10 and 30, the one at 10 is chosen.
		// Stamping it with the current time sends it to the back.
		var recipe = state.recipes
			.Where(r => r.active && HasOreFor(GetRecipe(r.model)))
			.OrderBy(r => r.lastPicked)
			.FirstOrDefault();

		if (recipe == null) {
			return null;
		}

		if (markAsPicked) {
			recipe.lastPicked = GameMB.GameTime;
		}

		return GetRecipe(recipe.model);
	}

	public ProductionState StartProduction(int workplace, MineRecipeModel recipe) {
		var production = new ProductionState {
			worker = state.workers[workplace],
			recipe = recipe.Name
		};
		// Starts at the current game time and lasts the recipe's production time, scaled later by
		// the update rate.
		production.SetAsStarted(GameMB.GameTime, recipe.productionTime);
		state.production[workplace] = production;
		return production;
	}

	public Good FinishProduction(int workplace, Villager worker) {
		var recipe = GetRecipe(state.production[workplace].recipe);
		var multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		// The product after effects is multiplied by the worker's multiplier; for example, 2 goods
		// times 2 gives 4.
		var product = GameMB.EffectsService.GetProduction(this, recipe.producedGood.ToGood(), recipe) * multiplier;
		// The workplace gets a fresh production that has not started, so it reads as free.
		state.production[workplace] = new ProductionState();
		ReportProduction(product, workplace, multiplier);
		return product;
	}

	/// <summary>
	/// Replaced with a new production rather than reset in place, the same as in FinishProduction.
	/// </summary>
	public override void CancelProduction(int workplace) => state.production[workplace] = new ProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
