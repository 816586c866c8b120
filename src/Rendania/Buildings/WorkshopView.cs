/*
 * Shows the plan overlay while a workshop is being placed and hides it once it is placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class WorkshopView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Workshop workshop) => planOverlay.Show(workshop);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
