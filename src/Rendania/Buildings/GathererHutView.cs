/*
 * Shows a gatherer hut while it is being placed: the plan overlay, its working area and a
 * highlight on the deposits it can reach.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class GathererHutView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(GathererHut hut) {
		planOverlay.Show(hut);
		ShowArea(hut);
	}

	public void ShowPlaced(GathererHut hut) {
		planOverlay.Hide();
		HideArea(hut);
	}

	/// <summary>
	/// Both the area and the deposit highlight are requested through events for this hut.
	/// </summary>
	public void ShowArea(GathererHut hut) {
		GameMB.GameBlackboardService.OnGathererAreaRequested.OnNext(hut);
		GameMB.DepositsService.OnHighlightRequested.OnNext(hut);
	}

	/// <summary>
	/// Matches ShowArea by releasing the area and the deposit highlight it requested.
	/// </summary>
	public void HideArea(GathererHut hut) {
		GameMB.GameBlackboardService.OnGathererAreaReleased.OnNext(hut);
		GameMB.DepositsService.OnUnhiglightRequested.OnNext(hut);
	}

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
