/*
 * Runs a blight post, a production building whose workers turn ingredients into the fuel that
 * burns cysts. PickRecipe offers a worker an active recipe whose ingredient sets can all be met
 * from the post's own ingredient storage. StartProduction removes the chosen ingredients and fills
 * that worker's slot, and FinishProduction applies the worker's multiplier, empties the slot and
 * reports the product. Production slots line up by index with state.workers.
 */
using System;
using System.Linq;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Its blight fighters produce the fuel that burns cysts, and burn the cysts with it.
[RequireComponent(typeof(BlightPostView))]
public class BlightPost : ProductionBuilding {
	public BlightPostState state;
	public BlightPostModel model;
	public BlightPostView view;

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

	/// <summary>
	/// Fuel is looked up by name in settings on each use and counted in the main storage, not in
	/// the post's storage.
	/// </summary>
	string Fuel => MB.Settings.blightConfig.blightPostFuel.Name;

	public void SetUp(BlightPostModel model, BlightPostState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(BlightPostModel model, BlightPostState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	protected override void Register() {
		GameMB.BuildingsService.Register(this);
		UpdateWorkersIndicator();
	}

	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

	protected override void RegisterState() => GameMB.StateService.Register(state);

	/// <summary>
	/// Ingredients still held by the post go to the main storage; the state is unregistered only if
	/// the post was placed.
	/// </summary>
	protected override void OnRemoved() {
		base.OnRemoved();
		ClearWorkers<BlightPost>();
		ClearCarts();
		GameMB.StorageService.Main.Store(state.ingredientsStorage);
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		BlightPostPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	protected override bool IsBuildingIdle() => CountWorkers() == 0;

	public void SwitchProductionOf(BlightPostRecipeState recipe) => recipe.active = !recipe.active;

	/// <summary>
	/// The worker must hold a workplace here; for an unknown id IndexOf returns -1 and indexing the
	/// array throws.
	/// </summary>
	public BlightPostProductionState GetProductionFor(int worker) => state.production[Array.IndexOf(state.workers, worker)];

	BlightPostRecipeModel GetRecipe(string name) => MB.Settings.GetBlightPostRecipe(name);

	public override void UpdateProduction() =>
		UpdateProductions(state.production, p => GameMB.EffectsService.GetBuildingProductionRate(this, GetRecipe(p.recipe)));

	/// <summary>
	/// With a limit of 30, holding 30 or more fuel in the main storage stops PickRecipe from
	/// choosing any recipe.
	/// </summary>
	public bool IsLimitReached() => GameMB.StorageService.Main.GetAmount(Fuel) >= GameMB.BlightService.GetBlightPostLimit();

	public bool HasFuel() => GameMB.StorageService.Main.IsAvailable(new Good(Fuel));

	public Good GetFuel() => new Good(Fuel);

	public float GetCystBurningTime() => GameMB.EffectsService.GetCystBurningTime(model.cystBurningTime);

	public Good? FindIngredient(IngredientState[] set) => FindIngredient(set, state.ingredientsStorage);

	/// <summary>
	/// Of the ready recipes, the one picked longest ago wins and gets lastPicked set to now, so
	/// ready recipes take turns; e.g. with lastPicked 5 and 12, the one at 5 goes first. Returns
	/// null when no recipe is ready.
	/// </summary>
	public BlightPostRecipeState PickRecipe() {
		if (IsLimitReached()) {
			return null;
		}

		var recipe = state.recipes
			.Where(r => r.active && r.ingredients.All(set => FindIngredient(set) != null))
			.OrderBy(r => r.lastPicked)
			.FirstOrDefault();

		if (recipe != null) {
			recipe.lastPicked = GameMB.GameTime;
		}

		return recipe;
	}

	public bool HasIngredient(Good good) => state.ingredientsStorage.Contains(good);

	public void StoreIngredient(Good good) => state.ingredientsStorage.Add(good);

	/// <summary>
	/// workplace is the slot index; the product comes from the recipe adjusted by effects, and
	/// timing starts at the current game time.
	/// </summary>
	public BlightPostProductionState StartProduction(int workplace, BlightPostRecipeState recipeState, Good[] ingredients) {
		foreach (var ingredient in ingredients) {
			state.ingredientsStorage.Remove(ingredient);
		}

		var recipe = GetRecipe(recipeState.model);
		var production = new BlightPostProductionState {
			worker = state.workers[workplace],
			recipe = recipe.Name,
			product = GameMB.EffectsService.GetProduction(this, recipe.producedGood.ToGood(), recipe)
		};
		production.SetAsStarted(GameMB.GameTime, recipe.productionTime);
		state.production[workplace] = production;
		return production;
	}

	public Good FinishProduction(int workplace, Villager worker) {
		var production = state.production[workplace];
		var multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		var product = production.product * multiplier;
		state.production[workplace] = new BlightPostProductionState();
		ReportProduction(product, workplace, multiplier);
		return product;
	}

	/// <summary>
	/// Cancelling empties the slot only; ingredients removed in StartProduction are not put back.
	/// </summary>
	public override void CancelProduction(int workplace) => state.production[workplace] = new BlightPostProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
