/*
 * Ties farmers to the farmfields within maxDistance of the farm's center. PickRecipe rotates
 * through active recipes and resolves the chosen one from settings for a farmer to sow. The field
 * then grows on its own. Harvest takes the field's product, applies the farmer's multiplier, adds
 * an extra chance when the field was plowed, and reports the result against the farmer's
 * workplace. The farm's range is shown through blackboard area requests, and its stored goods go
 * to main storage on removal.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Farmers of a farm plow, sow and harvest the farmfields in its range.
[RequireComponent(typeof(FarmView), typeof(BuildingStorage))]
public class Farm : ProductionBuilding {
	public FarmState state;
	public FarmModel model;
	public FarmView view;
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

	public void SetUp(FarmModel model, FarmState state) {
		this.model = model;
		this.state = state;
		// Storage is bound to the goods collection in state, so stored goods are saved with the
		// farm.
		storage.SetUp(this, state.storage, GetStorageCapacity(model.storageCapacity));
	}

	public void Restore(FarmModel model, FarmState state) {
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
		ClearWorkers<Farm>();
		ClearCarts();
		// Goods left in the farm's storage move to main storage before its state is unregistered.
		GameMB.StorageService.Main.Store(state.storage);
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		FarmPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	/// <summary>
	/// Cancelling never reaches ShowPlaced, so the area shown when placing started is released
	/// here.
	/// </summary>
	protected override void OnPlacingCanceled() => view.HideArea(this);
	protected override void OnPlaced() => view.ShowPlaced(this);

	public void ShowArea() => view.ShowArea(this);
	public void HideArea() => view.HideArea(this);

	/// <summary>
	/// Idle with no farmers or with every recipe switched off.
	/// </summary>
	protected override bool IsBuildingIdle() => CountWorkers() == 0 || !state.recipes.Any(r => r.active);

	// fields grow on their own; the farm shows work while any of its farmers works on a field
	public override void UpdateProduction() => view.UpdateProduction(!IsBuildingIdle() && GetFieldsInRange().Any(f => f.IsGrowing()));

	public void SwitchProductionOf(RecipeState recipe) => recipe.active = !recipe.active;

	public bool IsInRange(Farmfield field) =>
		Vector3.Distance(Center, field.Center) <= model.maxDistance;

	/// <summary>
	/// All registered farmfields are scanned on each call, so the count and the view update each
	/// cost a pass over every field.
	/// </summary>
	IEnumerable<Farmfield> GetFieldsInRange() => GameMB.BuildingsService.Farmfields.Values.Where(IsInRange);

	/// <summary>
	/// Fields still inside a glade are left out of this count.
	/// </summary>
	public int CountAllReaveleadFieldsInRange() => GetFieldsInRange().Count(f => !GameMB.GladesService.IsGlade(f.Field));
	public int CountSownFieldsInRange() => GetFieldsInRange().Count(f => f.IsSown());
	public int CountPlownFieldsInRange() => GetFieldsInRange().Count(f => f.state.plowed);

	// active recipes take turns: the one picked longest ago is sown first
	public FarmRecipeModel PickRecipe() {
		// Recipes with lastPicked 8 and 3: the one at 3 is chosen and stamped with the current
		// time.
		var recipe = state.recipes.Where(r => r.active).OrderBy(r => r.lastPicked).FirstOrDefault();
		if (recipe == null) {
			return null;
		}

		recipe.lastPicked = GameMB.GameTime;
		// The recipe state holds only the model name, which is resolved to the recipe asset
		// through settings.
		return MB.Settings.GetFarmRecipe(recipe.model);
	}

	public Good Harvest(Farmfield field, Villager farmer) {
		// The plowing bonus applies only when the field was plowed before this harvest.
		// Field.Harvest clears plowed afterwards, so the check must come first.
		var extraChance = field.state.plowed ? model.plowingExtraProductionChance : 0f;
		var multiplier = GameMB.EffectsService.GetProductionMultiplier(this, farmer, extraChance);
		var product = field.Harvest() * multiplier;
		// The goods are returned rather than stored; the caller decides where they go.
		ReportProduction(product, GetIndexOf(farmer), multiplier);
		return product;
	}

	/// <summary>
	/// A farmer not assigned to this farm gives index -1.
	/// </summary>
	int GetIndexOf(Villager farmer) => System.Array.IndexOf(state.workers, farmer.Id);

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
		this.EnsureComponent(storage, out storage);
	}
}
}
