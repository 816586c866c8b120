/*
 * Building with no residents or production. It is placed either by the normal placing flow or
 * directly at a position through Place. Its state is registered when placed and unregistered on
 * removal only if it was placed. Picking it is allowed in building destruction mode or when its
 * model enables the panel.
 */
using Rendania.Buildings.UI;
using Rendania.Model.State;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Buildings {
[RequireComponent(typeof(HydrantView))]
public class Hydrant : Building {
	public HydrantState state;
	public HydrantModel model;
	public HydrantView view;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public void SetUp(HydrantModel model, HydrantState state) {
		this.model = model;
		this.state = state;
	}
	public void Restore(HydrantModel model, HydrantState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	/// <summary>
	/// Moves the transform and the building's stored position together, then ends placing without
	/// player input.
	/// </summary>
	public void Place(Vector3 pos) {
		transform.position = pos;
		SetPosition(pos);
		ManualPlacingFinished();
	}

	protected override void Register() => GameMB.BuildingsService.Register(this);

	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

	protected override void OnRemoved() {
		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() => Buildings.UI.HydrantPanel.Instance.Show(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	protected override void RegisterState() => GameMB.StateService.Register(state);

	/// <summary>
	/// Outside destruction mode, a hydrant whose model disables the panel cannot be picked.
	/// </summary>
	public override bool CanBePicked() => GameMB.ModeService.BuildingDestructionMode.Value || model.showPanel;

	protected override void EditorSetUp() {
		base.EditorSetUp();

		this.EnsureComponent(view, out view);
	}
}
[System.Serializable]
public class HydrantState : BuildingState {
	[JsonConstructor]
	HydrantState () { }

	/// <summary>
	/// Adds no fields of its own; the base building state carries everything.
	/// </summary>
	public HydrantState (HydrantModel model, int id, int rotation, Model.Good[] requiredGoods) : base(model, id, rotation, requiredGoods) { }
}
}
