/*
 * A rain catcher whose workers each run a timed production that stores water of the current
 * season's type straight into main storage. It is idle when it has no workers or when the tanks
 * for that water are full. For each workplace, a cycle runs StartProduction, then the slow update
 * at a fixed rate of 1, then FinishProduction. SetUp or Restore must run first.
 */
using System;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Its workers catch rain water into the tanks while they are not full.
[RequireComponent(typeof(RainCatcherView))]
public class RainCatcher : ProductionBuilding {
	public RainCatcherState state;
	public RainCatcherModel model;
	public RainCatcherView view;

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

	public void SetUp(RainCatcherModel model, RainCatcherState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(RainCatcherModel model, RainCatcherState state) {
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
		ClearWorkers<RainCatcher>();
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

	// the rain of the current season
	public WaterModel GetWaterType() => model.waters[(int)GameMB.CalendarService.Season];

	/// <summary>
	/// Checked against the tanks for the current season's water, so a change of season can start or
	/// stop production.
	/// </summary>
	public bool CanProduce() => !GameMB.RainpunkService.AreTanksFull(GetWaterType());

	protected override bool IsBuildingIdle() => CountWorkers() == 0 || !CanProduce();

	/// <summary>
	/// Every production advances at a fixed rate of 1, unlike the mine, whose rate comes from
	/// effects.
	/// </summary>
	public override void UpdateProduction() => UpdateProductions(state.production, _ => 1f);

	public ProductionState StartProduction(int workplace) {
		// No recipe is involved, so the recipe name stays unset.
		var production = new ProductionState { worker = state.workers[workplace] };
		production.SetAsStarted(GameMB.GameTime, model.productionTime);
		state.production[workplace] = production;
		return production;
	}

	public void FinishProduction(int workplace, Villager worker) {
		var multiplier = GameMB.EffectsService.GetProductionMultiplier(this, worker);
		// The water type is read at finish time, so the season at that moment decides it. For
		// example, a produced amount of 5 with a multiplier of 2 gives 10.
		var product = new Good(GetWaterType().good.Name, model.producedAmount) * multiplier;
		state.production[workplace] = new ProductionState();
		// The product goes straight to main storage and nothing is returned, unlike in the mine.
		GameMB.StorageService.Main.Store(product);
		ReportProduction(product, workplace, multiplier);
	}

	/// <summary>
	/// Replaced with a fresh production that has not started, the same as after finishing.
	/// </summary>
	public override void CancelProduction(int workplace) => state.production[workplace] = new ProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
