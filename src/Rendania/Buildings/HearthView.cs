/*
 * Shows a hearth: the plan overlay and the hearth area while it is being placed, and its fire
 * through an animator flag.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class HearthView : ProductionBuildingView {
	const string FireAnimFlag = "IsFireOn";

	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Hearth hearth) {
		planOverlay.Show(hearth);
		GameMB.GameBlackboardService.OnHearthAreaRequested.OnNext();
	}

	public void ShowPlaced() {
		planOverlay.Hide();
		GameMB.GameBlackboardService.OnHearthAreaReleased.OnNext();
	}

	/// <summary>
	/// Skipped when no animator is assigned, so a view without one still works.
	/// </summary>
	public void ShowFire(bool isOn) {
		if (animator) {
			animator.SetBool(FireAnimFlag, isOn);
		}
	}

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
