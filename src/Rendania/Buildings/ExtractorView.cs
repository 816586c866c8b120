using UnityEngine;

namespace Rendania.Buildings {
public class ExtractorView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	/// <summary>
	/// ShowPlaced hides this overlay and releases the spring highlight requested here.
	/// </summary>
	public void ShowPlacingStarted(Extractor extractor) {
		planOverlay.Show(extractor);
		GameMB.SpringsService.OnHighlightRequested.OnNext(extractor);
	}

	public void ShowPlaced(Extractor extractor) {
		planOverlay.Hide();
		GameMB.SpringsService.OnUnhiglightRequested.OnNext(extractor);
	}

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
