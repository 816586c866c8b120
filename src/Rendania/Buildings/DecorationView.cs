/*
 * During placement, shows the plan overlay and asks the blackboard for the hearth area; once
 * placed, hides the overlay and releases that area.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class DecorationView : BuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Decoration decoration) {
		planOverlay.Show(decoration);
		GameMB.GameBlackboardService.OnHearthAreaRequested.OnNext();
	}

	public void ShowPlaced() {
		planOverlay.Hide();
		GameMB.GameBlackboardService.OnHearthAreaReleased.OnNext();
	}

	public override void EditorSetUp() {
		this.EnsureComponent(planOverlay, out planOverlay);
		base.EditorSetUp();
	}
}
}
