/*
 * Staffed workplaces are started and finished by outside calls and only advanced here, while
 * automated workplaces are started, advanced and finished entirely inside UpdateProduction. Each
 * record yields the model's water good in the model's amount, and the finishing multiplier scales
 * it. The extractor has no storage of its own, so goods go straight to main storage. Production is
 * allowed only while the rainpunk tanks for its water are not full, and finishing and removal are
 * reported to the springs service.
 */
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Stands on a spring and extracts its water into the tanks. Automated workplaces produce without a worker.
[RequireComponent(typeof(ExtractorView))]
public class Extractor : ProductionBuilding {
	public ExtractorState state;
	public ExtractorModel model;
	public ExtractorView view;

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

	public void SetUp(ExtractorModel model, ExtractorState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(ExtractorModel model, ExtractorState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	protected override void Register() {
		GameMB.BuildingsService.Register(this);
		UpdateWorkersIndicator();
	}

	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

	protected override void RegisterState() => GameMB.StateService.Register(state);

	protected override void OnFinished() => GameMB.SpringsService.ExtractorPlaced(this);

	protected override void OnRemoved() {
		base.OnRemoved();
		ClearWorkers<Extractor>();
		ClearCarts();
		if (state.finished) {
			// Only a finished extractor is reported removed, matching OnFinished, which reports it
			// placed.
			GameMB.SpringsService.ExtractorRemoved(this);
		}

		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		UI.ExtractorPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	/// <summary>
	/// Cancelling placement clears the spring highlight that ExtractorView set when placing
	/// started.
	/// </summary>
	protected override void OnPlacingCanceled() => GameMB.SpringsService.OnUnhiglightRequested.OnNext(this);
	protected override void OnPlaced() => view.ShowPlaced(this);

	public WaterModel GetWaterType() => model.water;

	/// <summary>
	/// Production stops entirely while the tanks for this water type are full.
	/// </summary>
	public bool CanProduce() => !GameMB.RainpunkService.AreTanksFull(GetWaterType());

	/// <summary>
	/// Idle when the tanks are full, or when no one works and no workplace is automated. A single
	/// automated workplace keeps it busy even with zero workers.
	/// </summary>
	protected override bool IsBuildingIdle() => !CanProduce() || (CountWorkers() == 0 && !HasAnyAutomaton());

	bool HasAnyAutomaton() => Enumerable.Range(0, Workplaces.Length).Any(IsWorkplaceAutomated);

	/// <summary>
	/// worker is a villager id. Its index in workers selects the production record, so the worker
	/// must be assigned here.
	/// </summary>
	public ExtractorProductionState GetProductionFor(int worker) => state.production[System.Array.IndexOf(state.workers, worker)];

	public override void UpdateProduction() {
		for (int i = 0; i < state.production.Count; i++) {
			// An automated slot with no running record starts one here, but only while tanks have
			// room.
			if (IsWorkplaceAutomated(i) && !state.production[i].WasStarted && CanProduce()) {
				StartProduction(i);
			}

			// Reading the slot after the start call picks up the new record, so it advances in the
			// same pass.
			var production = state.production[i];
			if (production.WasStarted && !production.IsFinished) {
				// The rate is fixed at 1 here, not taken from the effects service as Collector
				// does.
				production.Update(GameMB.GameTime, 1f);
			}

			// Automated records finish with no worker, so the multiplier is 1. A staffed record is
			// left for its worker to finish.
			if (IsWorkplaceAutomated(i) && production.IsFinished) {
				FinishProduction(i, null);
			}
		}

		// The view shows work while any record is running.
		view.UpdateProduction(state.production.Any(p => p.WasStarted && !p.IsFinished));
	}

	public ExtractorProductionState StartProduction(int workplace) {
		var production = new ExtractorProductionState {
			worker = state.workers[workplace],
			product = new Good(GetWaterType().good.Name, model.producedAmount)
		};
		production.SetAsStarted(GameMB.GameTime, model.productionTime);
		state.production[workplace] = production;
		return production;
	}

	public void FinishProduction(int workplace, Villager worker) {
		// A null worker, as for automated slots, gives multiplier 1 and skips the effects service.
		var multiplier = worker == null ? 1 : GameMB.EffectsService.GetProductionMultiplier(this, worker);
		var product = state.production[workplace].product * multiplier;
		state.production[workplace] = new ExtractorProductionState();
		// Goes straight to main storage; the extractor has no storage of its own.
		GameMB.StorageService.Main.Store(product);
		ReportProduction(product, workplace, multiplier);
	}

	/// <summary>
	/// Cancelling drops the record and yields no water.
	/// </summary>
	public override void CancelProduction(int workplace) => state.production[workplace] = new ExtractorProductionState();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
