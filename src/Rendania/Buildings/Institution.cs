/*
 * Staffed building that satisfies villager needs, optionally taking a stored good per visit. Each
 * model recipe pairs with a state recipe by index. RemapNeedsCache rebuilds two lookups from those
 * pairs: needsCache maps good-consuming needs to their picked good and active flag, and
 * freeNeedsCache lists active free needs. CanServe and Serve read only these caches, so
 * picked-good and active changes go through ChangeIngredientFor or SwitchProductionOf, which
 * remap. Serving takes goods from storage, possibly several times or not at all depending on
 * effect rolls, then records stats and refreshes the view.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings {
[RequireComponent(typeof(InstitutionView), typeof(BuildingStorage))]
public class Institution : ProductionBuilding, INeedProvider {
	public InstitutionState state;
	public InstitutionModel model;
	public InstitutionView view;
	public BuildingStorage storage;
	public BuildingBlight blight;

	/// <summary>
	/// Keyed by served need, so if two consuming recipes serve the same need, the later one in
	/// recipe order wins.
	/// </summary>
	public readonly Dictionary<NeedModel, RecipeStatus> needsCache = new();
	/// <summary>
	/// Holds only active recipes that consume nothing.
	/// </summary>
	public readonly List<NeedModel> freeNeedsCache = new();

	public Building Building => this;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public override UpgradableBuildingState UpgradableState => state;
	public override UpgradableBuildingModel UpgradableModel => model;

	public override string Profession => model.profession.Name;
	public override int[] Workers => state.workers;
	public override WorkplaceModel[] Workplaces => model.workplaces;

	public bool RequireEntrance => true;
	protected override ProductionBuildingView ProductionView => view;
	public override ProductionBuildingState ProductionBuildingState => state;

	public void SetUp(InstitutionModel model, InstitutionState state) {
		this.model = model;
		this.state = state;
		// Storage has no overall cap; per-ingredient space is computed separately by
		// GetMaxAmountToStore.
		storage.SetUp(this, state.storage, int.MaxValue);
		blight.SetUp(this, state.blight);

		// Caches are built from the state just assigned, so this must follow the field
		// assignments.
		RemapNeedsCache();
	}

	public void Restore(InstitutionModel model, InstitutionState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	protected override void Register() {
		GameMB.BuildingsService.Register(this);
		UpdateWorkersIndicator();
	}

	void RemapNeedsCache() {
		needsCache.Clear();
		freeNeedsCache.Clear();
		// Pairs by index, relying on state recipes being created from model recipes in the same
		// order.
		for (int i = 0; i < model.recipes.Length; i++) {
			RemapNeed(state.recipes[i], model.recipes[i]);
		}
	}

	void RemapNeed(InstitutionRecipeState recipeState, InstitutionRecipeModel recipeModel) {
		if (!recipeModel.isGoodConsumed) {
			RemapFreeNeed(recipeState, recipeModel);
			return;
		}

		// pickedGood indexes the recipe's required goods, so the cache holds the chosen
		// ingredient.
		needsCache[recipeModel.servedNeed] = new RecipeStatus(
			recipeModel.requiredGoods.goods[recipeState.pickedGood].ToGood(), recipeState.active);
	}

	void RemapFreeNeed(InstitutionRecipeState recipeState, InstitutionRecipeModel recipeModel) {
		// An inactive free recipe is left out of both caches, so its need cannot be served at all.
		if (!recipeState.active) {
			return;
		}

		freeNeedsCache.Add(recipeModel.servedNeed);
	}

	/// <summary>
	/// The missing-workers indicator appears only for a finished building that has workplaces but
	/// no workers.
	/// </summary>
	protected override void UpdateWorkersIndicator() => view.ShowWorkers(state.finished && Workplaces.Length > 0 && CountWorkers() == 0);

	/// <summary>
	/// Free needs are always servable; consuming needs require a recipe and the picked good in
	/// storage.
	/// </summary>
	public bool CanServe(NeedModel need) {
		if (IsFree(need)) {
			return true;
		}
		return HasRecipeFor(need) && HasGoodsToStart(need);
	}

	public void Serve(Villager villager, NeedModel need) {
		if (DebugModes.Assertions) {
			Assert.IsTrue(CanServe(need),
				$"{villager} is trying to lock place in {this} for {need} but it can't serve it now!");
		}

		ConsumeGood(villager, need);
		OnNeedServed(need);
		UpdateView();
	}

	void ConsumeGood(Villager villager, NeedModel need) {
		if (IsFree(need)) {
			return;
		}

		Consume(villager, need);
		ConsumeExtra(villager, need);
	}

	void ConsumeExtra(Villager villager, NeedModel need) {
		// The integer part of the chance gives guaranteed extra takes, and the fraction gives one
		// more via a roll. Example: 1.3 gives one extra, plus a second when RNG.Roll(0.3)
		// succeeds.
		var consumptionsCount = GetExtraConsumptionsCount(villager, need);

		for (int i = 0; i < consumptionsCount; i++) {
			// Each extra take checks stock again, so extras stop without error once the good runs
			// out.
			if (HasGoodsToStart(need)) {
				Consume(villager, need);
			}
		}
	}

	int GetExtraConsumptionsCount(Villager villager, NeedModel need) {
		float percentChance = GameMB.EffectsService.GetChanceForExtraConsumption(villager, need.category.Name);
		return (int)(percentChance) + (RNG.Roll(percentChance % 1) ? 1 : 0);
	}

	void Consume(Villager villager, NeedModel need) {
		// A successful no-consumption roll for the need's category skips taking the good.
		if (RNG.Roll(GameMB.EffectsService.GetChanceForNoConsumption(need.category.Name))) {
			return;
		}
		// The good is locked under the villager's id and then taken under that same id.
		storage.Lock(villager.Id, needsCache[need].good);
		storage.Take(villager.Id);
	}

	void OnNeedServed(NeedModel need) {
		GameMB.StatsService.NeedSatisfied(need.Name);
		GameMB.ProductionService.NeedServed(need.Name);
	}

	public bool IsFree(NeedModel need) => freeNeedsCache.Contains(need);

	public bool HasRecipeFor(NeedModel need) => needsCache.ContainsKey(need);

	/// <summary>
	/// The indexer throws for needs absent from needsCache, which is why CanServe checks
	/// HasRecipeFor first.
	/// </summary>
	bool HasGoodsToStart(NeedModel need) => storage.IsAvailable(needsCache[need].good);

	public void Store(Good good) {
		storage.Store(good);
		UpdateView();
	}

	public bool CanStoreIngredient(string goodName) => GetMaxAmountToStore(goodName) > 0;

	/// <summary>
	/// Example: a limit of 4 with 3 stored gives 1; the result is zero or negative once the limit
	/// is reached.
	/// </summary>
	public int GetMaxAmountToStore(string goodName) => model.maxSpacePerIngredient - storage.GetAmount(goodName);

	void UpdateView() {
		// Production shows as running while any good is stored.
		view.UpdateProduction(storage.Goods.Sum() > 0);
	}

	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

	/// <summary>
	/// Registration with the institutions service waits for construction, matching the finished
	/// check in OnRemoved.
	/// </summary>
	protected override void OnConstructionFinished() => GameMB.InstitutionsService.Register(this);

	protected override void OnRemoved() {
		base.OnRemoved();

		if (state.finished) {
			GameMB.InstitutionsService.Unregister(this);
		}

		ClearWorkers();
		ClearCarts();
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	void ClearWorkers() {
		foreach (var worker in state.workers) {
			// Zero marks an empty workplace slot.
			if (worker > 0) {
				GetVillagerRole<Clerk>(worker).ReactToRemovedInstitution();
			}
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		UI.InstitutionPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlacingCanceled() => view.ShowPlacingCanceled();
	protected override void OnPlaced() => view.ShowPlaced();

	protected override void RegisterState() => GameMB.StateService.Register(state);

	protected override void OnWorkerJoined() => GameMB.InstitutionsService.WorkerJoined(this);
	protected override void OnWorkerLeft() => GameMB.InstitutionsService.WorkerLeft(this);

	/// <summary>
	/// Remaps so that the next CanServe and Consume use the new ingredient.
	/// </summary>
	public void ChangeIngredientFor(InstitutionRecipeState recipState, int pickedGood) {
		recipState.pickedGood = pickedGood;
		RemapNeedsCache();
	}

	/// <summary>
	/// Toggles the recipe and remaps, which moves free needs in or out of freeNeedsCache and
	/// updates the active flag in needsCache.
	/// </summary>
	public void SwitchProductionOf(RecipeState recipe) {
		recipe.active = !recipe.active;
		RemapNeedsCache();
	}

	protected override bool IsBuildingIdle() => false;

	public override void UpdateProduction() { }

	public override bool HasBlight() => model.cystsAmount > 0 && GameMB.ConditionsService.IsBlightActive();
	public override BuildingBlight GetBuildingBlight() => blight;

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(storage, out storage);
		this.EnsureComponent(view, out view);
		this.EnsureComponent(blight, out blight);
	}
}
[System.Serializable]
public class InstitutionState : ProductionBuildingState {
	public int[] workers;
	public BlightState blight;
	public BuildingGoodsCollection storage;
	public List<InstitutionRecipeState> recipes;

	[JsonConstructor]
	InstitutionState () { }

	public InstitutionState (InstitutionModel model, int id, int rotation, Model.Good[] requiredGoods) : base(model, id, rotation, requiredGoods) {
		// One slot per workplace, all starting at zero, meaning empty.
		workers = new int[model.workplaces.Length];
		storage = new();
		// One recipe state per model recipe, in the same order, which RemapNeedsCache depends on.
		recipes = model.recipes.Select(m => new InstitutionRecipeState(m)).ToList();
		blight = BuildingState.CreateBlightState(model.cystsAmount, id);
	}
}

public class InstitutionRecipeState : RecipeState {
	public int limit;
	public int pickedGood;

	public InstitutionRecipeState () { }

	public InstitutionRecipeState (InstitutionRecipeModel model) {
		this.model = model.Name;
		// New recipes start active, with pickedGood defaulting to the first required good.
		active = true;
	}
}
}
