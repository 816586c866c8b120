/*
 * Shows a simple plan overlay for a hydrant while it is being placed and hides it once placed.
 */
using Rendania.Services;
using UnityEngine;
using UnityEngine.AI;
using Rendania.Buildings;

namespace Rendania.Buildings {
public class HydrantView : BuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted (Hydrant Hydrant) => planOverlay.Show(Hydrant);
	public void ShowPlaced () => planOverlay.Hide();

	public override void EditorSetUp () {
		this.EnsureComponent(planOverlay, out planOverlay);
		base.EditorSetUp();
	}
}
}
