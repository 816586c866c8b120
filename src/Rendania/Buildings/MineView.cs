/*
 * Shows the mine's plan overlay while it is being placed and hides it once the mine is placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class MineView : ProductionBuildingView {
	[SerializeField] MinePlanOverlay planOverlay;

	public void ShowPlacingStarted(Mine mine) => planOverlay.Show(mine);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
