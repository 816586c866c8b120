/*
 * A hearth whose fire burns down on each slow update and is refilled by AddFuel, up to the model's
 * maximum burning time. The time left in HearthState drives the fire animation and the ignite and
 * died-down events. The hearth also answers range checks, says which needs it can serve from main
 * storage, and gives its corruption ratio. SetUp or Restore must run before anything else, because
 * every member reads the model and state they assign.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Burns fuel brought by its fire keepers. Houses and buildings in its range belong to its hub.
[RequireComponent(typeof(HearthView))]
public class Hearth : ProductionBuilding {
	public HearthState state;
	public HearthModel model;
	public HearthView view;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public override string Profession => model.profession.Name;
	public override int[] Workers => state.workers;
	public override WorkplaceModel[] Workplaces => model.workplaces;
	protected override ProductionBuildingView ProductionView => view;
	public override ProductionBuildingState ProductionBuildingState => state;

	public void SetUp(HearthModel model, HearthState state) {
		this.model = model;
		this.state = state;
	}

	/// <summary>
	/// After restoring the building, the fire animation is synced, since a loaded state may already
	/// be burning.
	/// </summary>
	public void Restore(HearthModel model, HearthState state) {
		SetUp(model, state);
		RestoreBuilding();
		view.ShowFire(IsFireOn());
	}

	protected override void Register() {
		GameMB.BuildingsService.Register(this);
		UpdateWorkersIndicator();
	}

	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

	protected override void RegisterState() => GameMB.StateService.Register(state);

	/// <summary>
	/// The removal event goes out only for a finished hearth. The state is unregistered only if it
	/// was placed.
	/// </summary>
	protected override void OnRemoved() {
		base.OnRemoved();
		ClearWorkers<Hearth>();
		ClearCarts();
		if (state.finished) {
			GameMB.GameBlackboardService.HearthRemoved.OnNext(this);
		}

		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() {
		base.OnPicked();
		UI.HearthPanel.Instance.Show(this);
	}

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlacingCanceled() => GameMB.GameBlackboardService.OnHearthAreaReleased.OnNext();
	protected override void OnPlaced() => view.ShowPlaced();

	public bool IsFireOn() => state.burningTimeLeft > 0f;

	public bool IsInRange(Building building) => IsInRange(building.Center);

	/// <summary>
	/// The range is the model's range after effects, measured in 3D between the two centers.
	/// </summary>
	public bool IsInRange(Vector3 point) =>
		Vector3.Distance(Center, point) <= GameMB.EffectsService.GetHearthRange(model.range);

	/// <summary>
	/// A need can be served when some recipe names it and that recipe either consumes nothing or
	/// its good is available in main storage.
	/// </summary>
	public bool CanServe(NeedModel need) =>
		model.needsRecipes.Any(r => r.servedNeed == need
			&& (!r.isGoodConsumed || GameMB.StorageService.Main.IsAvailable(r.requiredGood.ToGood())));

	// the blight's corruption, as a part of the hearth's health
	public float GetCorruptionRate() => state.corruption / GameMB.EffectsService.GetHearthMaxHP();

	/// <summary>
	/// A rate of 1 means corruption has reached max HP. For example, 150 corruption against 100 HP
	/// gives 1.5, which still counts as corrupted.
	/// </summary>
	public bool IsCorrupted() => GetCorruptionRate() >= 1f;

	public bool IsAnySacrificeEffectEnabled() => state.sacrificeStacks.Values.Any(stacks => stacks > 0);

	/// <summary>
	/// A hearth with its fire out is idle, so the base slow update skips UpdateProduction while it
	/// is unlit.
	/// </summary>
	protected override bool IsBuildingIdle() => !IsFireOn();

	// the fire burns down with time; the fuel rate makes it burn faster or slower
	public override void UpdateProduction() {
		if (!IsFireOn()) {
			return;
		}

		// Clamped at zero. For example, 3 left with a delta of 2 and a fuel rate of 2 gives max(0,
		// -1) = 0.
		state.burningTimeLeft = Mathf.Max(0f, state.burningTimeLeft - GetSlowDeltaTime() * GameMB.EffectsService.GetFuelRate());
		// The early return above means this branch runs only when the fire first goes out, so the
		// died-down event fires once per burn.
		if (!IsFireOn()) {
			view.ShowFire(false);
			GameMB.GameBlackboardService.OnHearthDiedDown.OnNext(this);
		}
	}

	/// <summary>
	/// True only if the whole fuel fits under the cap. For example, 40 left plus 15 from the fuel
	/// against a max of 50 gives 55, so the answer is no.
	/// </summary>
	public bool NeedsFuel(Good fuel) => state.burningTimeLeft + GetBurningTime(fuel) <= model.maxBurningTime;

	/// <summary>
	/// The burning time per unit, after effects, times the fuel amount.
	/// </summary>
	float GetBurningTime(Good fuel) => GameMB.EffectsService.GetBurningTime(MB.Settings.GetGood(fuel.name)) * fuel.amount;

	// the allowed fuel of the highest priority there is in the main storage
	public Good FindFuel() {
		// Candidates must have a positive amount and be burnable both by settings and by the
		// hearth service. The highest priority wins, and ties keep the storage's enumeration
		// order.
		var fuel = GameMB.StorageService.Main.Goods.goods
			.Where(g => g.Value > 0 && MB.Settings.GetGood(g.Key).canBeBurned && GameMB.HearthService.CanBeBurned(g.Key))
			.OrderByDescending(g => GameMB.HearthService.GetPriority(g.Key))
			.Select(g => g.Key)
			.FirstOrDefault();

		// Good.None when no fuel qualifies; otherwise a Good built from the chosen name.
		return fuel == null ? Good.None : new Good(fuel);
	}

	public void AddFuel(Good fuel) {
		// Read before adding, so the ignite event fires only when the fire was out.
		var wasOn = IsFireOn();
		// Fuel past the cap is lost. For example, 45 left plus 15 against a max of 50 stores 50.
		state.burningTimeLeft = Mathf.Min(model.maxBurningTime, state.burningTimeLeft + GetBurningTime(fuel));
		state.lastFuel = fuel;
		view.ShowFire(true);

		if (!wasOn) {
			GameMB.GameBlackboardService.OnHearthIgnited.OnNext(this);
		}
	}

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
