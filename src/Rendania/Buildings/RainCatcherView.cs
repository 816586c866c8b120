/*
 * Rain catcher view that shows a plan overlay while the catcher is being placed and hides it once
 * placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class RainCatcherView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(RainCatcher catcher) => planOverlay.Show(catcher);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
