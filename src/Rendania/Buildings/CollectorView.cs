/*
 * Collector visuals: shows the plan overlay while the collector is placed and hides it once
 * placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class CollectorView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Collector collector) => planOverlay.Show(collector);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
