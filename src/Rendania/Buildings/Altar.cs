/*
 * Ties an altar's model, state and view into a Building: SetUp only stores model and state, while
 * Restore also calls RestoreBuilding. The overrides register it with the buildings and state
 * services, announce its finishing on the blackboard, open the altar panel when it is picked, and
 * show the plan overlay during placing and hide it once placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
// While an altar stands, the altar's effects can be bought (see IAltarService).
[RequireComponent(typeof(AltarView))]
public class Altar : Building {
	public AltarState state;
	public AltarModel model;
	public AltarView view;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public void SetUp(AltarModel model, AltarState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(AltarModel model, AltarState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	protected override void Register() => GameMB.BuildingsService.Register(this);
	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);
	protected override void RegisterState() => GameMB.StateService.Register(state);

	protected override void OnFinished() => GameMB.GameBlackboardService.AltarFinished.OnNext(this);

	/// <summary>
	/// Removal is announced only for a finished altar, and its state is unregistered only if the
	/// altar was placed.
	/// </summary>
	protected override void OnRemoved() {
		if (state.finished) {
			GameMB.GameBlackboardService.AltarRemoved.OnNext(this);
		}

		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() => UI.Altar.AltarPanel.Instance.Show(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	protected override void OnPlaced() => view.ShowPlaced();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
