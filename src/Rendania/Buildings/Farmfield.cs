/*
 * Holds one crop's growth in its saved state. Plow marks the field plowed, and Plant records the
 * recipe and the farm's effect-adjusted product and starts the timer. OnSlowUpdate advances growth
 * at the building rate for that recipe. Harvest returns the product and clears plowing and the
 * timer. Every change refreshes the view's ground, crop visibility and crop height. The farmer
 * holding the field is kept in a field apart from state.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// A field that farmers of the farms around it plow, sow and harvest. Sown crops grow on their own.
[RequireComponent(typeof(FarmfieldView))]
public class Farmfield : Building {
	public FarmfieldState state;
	public FarmfieldModel model;
	public FarmfieldView view;

	/// <summary>
	/// Id of the farmer holding this field, with 0 for none. It is not part of state, so it is not
	/// saved.
	/// </summary>
	int worker;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	/// <summary>
	/// Any positive farmer id marks the field taken; Release sets it back to 0.
	/// </summary>
	public bool IsTaken => worker > 0;

	public void SetUp(FarmfieldModel model, FarmfieldState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(FarmfieldModel model, FarmfieldState state) {
		SetUp(model, state);
		RestoreBuilding();
		// The view is refreshed so a loaded field shows its saved plowing and growth at once.
		UpdateView();
	}

	protected override void Register() => GameMB.BuildingsService.Register(this);
	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);
	protected override void RegisterState() => GameMB.StateService.Register(state);

	protected override void OnRemoved() {
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() => UI.SimplePanel.Instance.Show(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	/// <summary>
	/// Sown, growing and grown all follow the production record: started, then running, then
	/// finished.
	/// </summary>
	public bool IsSown() => state.production.WasStarted;
	public bool IsGrowing() => IsSown() && !state.production.IsFinished;
	public bool IsGrown() => IsSown() && state.production.IsFinished;

	public void Take(int farmer) => worker = farmer;
	public void Release() => worker = 0;

	public void Plow() {
		state.plowed = true;
		UpdateView();
	}

	public void Plant(Farm farm, FarmRecipeModel recipe) {
		state.production.recipe = recipe.Name;
		// The product is fixed by the farm's effects at planting, and the farmer's multiplier is
		// added at harvest.
		state.production.product = GameMB.EffectsService.GetProduction(farm, recipe.producedGood.ToGood(), recipe);
		state.production.SetAsStarted(GameMB.GameTime, recipe.productionTime);
		UpdateView();
	}

	public Good Harvest() {
		// Only progress, startTime and plowed are reset; recipe and product stay until the next
		// Plant overwrites them.
		var product = state.production.product;
		state.production.progress = 0f;
		state.production.startTime = 0f;
		state.plowed = false;
		UpdateView();
		return product;
	}

	protected override void OnSlowUpdate() {
		if (IsGrowing()) {
			// Growth runs at the effect-adjusted rate for the planted recipe, which is looked up
			// again by name on each slow update.
			state.production.Update(GameMB.GameTime,
				GameMB.EffectsService.GetBuildingProductionRate(this, MB.Settings.GetFarmRecipe(state.production.recipe)));
		}

		// Refreshed on every slow update, even when nothing grows.
		UpdateView();
	}

	void UpdateView() => view.ShowField(state.plowed, IsSown(), state.production.progress);

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
