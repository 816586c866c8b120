/*
 * Runs a workshop by linking its model, state and view to the base production building. It chooses
 * which recipe to make next, with limits that are either local to a recipe state or global for its
 * model. Ingredients are kept in the workshop's own storage through StoreIngredient.
 * StartProduction consumes them for one workplace, and FinishProduction returns the product and
 * frees that workplace's slot.
 */
using System;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Its workers bring ingredients from the main storage, produce a recipe and take the product to the main storage.
[RequireComponent(typeof(WorkshopView))]
public class Workshop : ProductionBuilding {
	public WorkshopState state;
	public WorkshopModel model;
	public WorkshopView view;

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

	public void SetUp(WorkshopModel model, WorkshopState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(WorkshopModel model, WorkshopState state) {
		// Restore is SetUp plus RestoreBuilding, for a workshop loaded from a save.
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
		ClearWorkers<Workshop>();
		ClearCarts();
		// Ingredients already brought to the workshop go back to the main storage.
		GameMB.StorageService.Main.Store(state.ingredientsStorage);
		// The state is unregistered only for a placed workshop.
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		// Listeners get the workshop on pick, and again through WorkshopNetworkReleased on unpick.
		GameMB.GameBlackboardService.WorkshopNetworkRequested.OnNext(this);
		UI.SimplePanel.Instance.Show(this);
	}

	protected override void OnUnpick() => GameMB.GameBlackboardService.WorkshopNetworkReleased.OnNext(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	/// <summary>
	/// Idle when nobody works here or when no recipe is switched on.
	/// </summary>
	protected override bool IsBuildingIdle() => CountWorkers() == 0 || !state.recipes.Any(r => r.active);

	/// <summary>
	/// Null when the model has no rainpunk.
	/// </summary>
	public WaterModel GetWaterType() => model.rainpunk?.water;

	// its engines, bought once with the rainpunk's price, then use the water of its kind for each production
	public bool CanUnlockRainpunk() =>
		!state.rainpunkUnlocked && GameMB.StorageService.Main.IsAvailable(model.rainpunk.unlockPrice.ToGood());

	public void UnlockRainpunk() {
		GameMB.StorageService.Main.Remove(model.rainpunk.unlockPrice.ToGood());
		state.rainpunkUnlocked = true;
	}

	/// <summary>
	/// First throws when no recipe model has the state's name, so recipe states must match the
	/// model's recipes.
	/// </summary>
	public WorkshopRecipeModel GetRecipeModel(WorkshopRecipeState recipe) => model.recipes.First(r => r.Name == recipe.model);

	public WorkshopRecipeState GetRecipeState(WorkshopRecipeModel recipe) => state.recipes.First(r => r.model == recipe.Name);

	public void AddNewRecipe(WorkshopRecipeModel recipe) => state.recipes.Add(new WorkshopRecipeState(recipe));

	public void SwitchProductionOf(WorkshopRecipeState recipe) => recipe.active = !recipe.active;

	public override void UpdateProduction() =>
		UpdateProductions(state.production, p => GameMB.EffectsService.GetBuildingProductionRate(this, GetRecipeModel(p.recipe)));

	WorkshopRecipeModel GetRecipeModel(string name) => model.recipes.First(r => r.Name == name);

	int GetLimit(WorkshopRecipeState recipe) =>
		recipe.isLimitLocal ? recipe.limit : GameMB.WorkshopsService.GetGlobalLimitFor(GetRecipeModel(recipe.model));

	bool IsLimitReached(WorkshopRecipeState recipe) {
		// A limit of 0 or less means no limit. With a limit of 50 and 50 of the product in the
		// main storage, the recipe is skipped.
		var limit = GetLimit(recipe);
		return limit > 0 && GameMB.StorageService.Main.GetAmount(GetRecipeModel(recipe.model).GetProducedGood()) >= limit;
	}

	public Good? FindIngredient(IngredientState[] set) => FindIngredient(set, state.ingredientsStorage);

	bool CanStart(WorkshopRecipeState recipe) => recipe.ingredients.All(set => FindIngredient(set) != null);

	// active recipes that have all their ingredients and are under their limit; the one picked longest ago goes first
	public WorkshopRecipeState PickRecipe() {
		// Highest prio comes first; among equal prio, the smallest lastPicked wins.
		var recipe = state.recipes
			.Where(r => r.active && !IsLimitReached(r) && CanStart(r))
			.OrderByDescending(r => r.prio)
			.ThenBy(r => r.lastPicked)
			.FirstOrDefault();

		if (recipe != null) {
			// Stamping the pick time moves this recipe behind its equals next time, so recipes of
			// the same prio take turns.
			recipe.lastPicked = GameMB.GameTime;
		}

		return recipe;
	}

	public void StoreIngredient(Good good) => state.ingredientsStorage.Add(good);

	public bool HasIngredient(Good good) => state.ingredientsStorage.Contains(good);

	public ProductionState StartProduction(int workplace, WorkshopRecipeState recipe, Good[] ingredients) {
		foreach (var ingredient in ingredients) {
			// Ingredients leave the workshop's own storage, not the main storage.
			state.ingredientsStorage.Remove(ingredient);
		}

		var model = GetRecipeModel(recipe.model);
		// The production is kept at the workplace's index and records the worker assigned there.
		var production = new ProductionState { worker = state.workers[workplace], recipe = model.Name };
		// The timer uses the model's base production time.
		production.SetAsStarted(GameMB.GameTime, model.productionTime);
		state.production[workplace] = production;
		UseWater();
		return production;
	}

	void UseWater() {
		// Water is used only once the engines are unlocked and water of the workshop's kind is
		// available; production starts either way.
		if (state.rainpunkUnlocked && GameMB.RainpunkService.HasWater(GetWaterType())) {
			GameMB.RainpunkService.UseWater(this);
		}
	}

	public Good FinishProduction(int workplace, Villager worker) {
		var recipe = GetRecipeModel(state.production[workplace].recipe);
		// The worker's multiplier scales the effect-adjusted amount, and it is reported along with
		// the product.
		var multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		var product = GameMB.EffectsService.GetProduction(this, recipe.producedGood.ToGood(), recipe) * multiplier;
		// A fresh ProductionState frees the workplace for the next production.
		state.production[workplace] = new ProductionState();
		ReportProduction(product, workplace, multiplier);
		return product;
	}

	public override void CancelProduction(int workplace) => state.production[workplace] = new ProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
