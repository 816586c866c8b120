/*
 * Farm visuals: placement shows the plan overlay and the farm's range, and placing hides both.
 */
using Rendania.Model.Effects.Events;
using UnityEngine;

namespace Rendania.Buildings {
public class FarmView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(Farm farm) {
		planOverlay.Show(farm);
		ShowArea(farm);
	}

	public void ShowPlaced(Farm farm) {
		planOverlay.Hide();
		HideArea(farm);
	}

	/// <summary>
	/// The request carries the farm and its maxDistance, so the area drawn matches IsInRange.
	/// HideArea releases the area by the farm alone.
	/// </summary>
	public void ShowArea(Farm farm) => GameMB.GameBlackboardService.OnBuildingAreaRequested.OnNext(new AreaRequest(farm, farm.model.maxDistance));
	public void HideArea(Farm farm) => GameMB.GameBlackboardService.OnBuildingAreaReleased.OnNext(farm);

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
