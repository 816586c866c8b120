/*
 * Institution visuals: a simple plan overlay while placing, a hearth-area request when placing
 * starts, and its release when placed or canceled.
 */
using Rendania.Model;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Buildings {
public class InstitutionView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Building building) {
		planOverlay.Show(building);
		ShowHearthsArea();
	}
	public void ShowPlaced() {
		planOverlay.Hide();
		ReleaseHeartsArea();
	}

	public void ShowPlacingCanceled() {
		ReleaseHeartsArea();
	}

	void ShowHearthsArea() => GameMB.GameBlackboardService.OnHearthAreaRequested.OnNext();
	/// <summary>
	/// Paired with ShowHearthsArea so the requested hearth area is released after placing ends.
	/// </summary>
	void ReleaseHeartsArea() => GameMB.GameBlackboardService.OnHearthAreaReleased.OnNext();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
