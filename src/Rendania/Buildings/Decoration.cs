/*
 * A decoration has no workers. When construction finishes, its model's effects are applied under
 * its building id, and they are removed again only if it had finished. Finishing and removal are
 * announced on the game blackboard. Placing it asks for the hearth area to be shown, and that area
 * is released again on placement or cancel.
 */
using Rendania.Buildings.UI;
using Rendania.Model.Effects;
using UnityEngine;

namespace Rendania.Buildings {
// Gives its active effects while it stands; decorations in a hearth's range raise the hub's tier.
[RequireComponent(typeof(DecorationView))]
public class Decoration : Building {
	public DecorationState state;
	public DecorationModel model;
	public DecorationView view;

	public override BuildingState BuildingState => state;
	public override BuildingView BuildingView => view;
	public override BuildingModel BuildingModel => model;

	public void SetUp(DecorationModel model, DecorationState state) {
		this.model = model;
		this.state = state;
	}

	public void Restore(DecorationModel model, DecorationState state) {
		SetUp(model, state);
		RestoreBuilding();
	}

	protected override void Register() => GameMB.BuildingsService.Register(this);
	protected override void Unregister() => GameMB.BuildingsService.Unregister(this);
	protected override void RegisterState() => GameMB.StateService.Register(state);

	protected override void OnConstructionFinished() {
		// Effects are applied in a building context keyed by this decoration's Id, and OnRemoved
		// removes them with the same key.
		foreach (var effect in model.activeEffects) {
			effect.Apply(EffectContextType.Building, Id);
		}
	}

	protected override void OnFinished() => GameMB.GameBlackboardService.DecorationFinished.OnNext(this);

	protected override void OnRemoved() {
		// Only a finished decoration removes its effects and announces its removal, since the
		// effects are applied only once construction finishes.
		if (state.finished) {
			foreach (var effect in model.activeEffects) {
				effect.Remove(EffectContextType.Building, Id);
			}

			GameMB.GameBlackboardService.DecorationRemoved.OnNext(this);
		}

		if (state.placed) {
			GameMB.StateService.Unregister(state);
		}
	}

	protected override void OnPicked() => DecorationPanel.Instance.Show(this);

	protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);
	/// <summary>
	/// Cancelling never reaches ShowPlaced, so the hearth area requested when placing started is
	/// released here instead.
	/// </summary>
	protected override void OnPlacingCanceled() => GameMB.GameBlackboardService.OnHearthAreaReleased.OnNext();
	protected override void OnPlaced() => view.ShowPlaced();

	protected override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(view, out view);
	}
}
}
