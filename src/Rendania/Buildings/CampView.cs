/*
 * Camp visuals: shows the plan overlay during placement, hides it once placed, and makes sure the
 * overlay exists in editor setup.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class CampView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Camp camp) => planOverlay.Show(camp);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
