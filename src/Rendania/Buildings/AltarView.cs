/*
 * View of an altar that shows the plan overlay while the altar is being placed and hides it once
 * placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class AltarView : BuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Altar altar) => planOverlay.Show(altar);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		this.EnsureComponent(planOverlay, out planOverlay);
		base.EditorSetUp();
	}
}
}
