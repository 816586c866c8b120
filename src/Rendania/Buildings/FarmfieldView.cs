/*
 * Farmfield visuals: plan overlay during placement, plowed ground, and crops shown while sown.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class FarmfieldView : BuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;
	[SerializeField] GameObject plowedGround;
	[SerializeField] Transform crops;

	public void ShowPlacingStarted(Farmfield field) => planOverlay.Show(field);
	public void ShowPlaced() => planOverlay.Hide();

	public void ShowField(bool plowed, bool sown, float growth) {
		plowedGround.SetActive(plowed);
		crops.gameObject.SetActive(sown);
		// Crop height follows growth clamped to 0..1. For example, progress 0.4 scales the crops
		// to 0.4 of full height, and 1.3 shows full height.
		crops.localScale = new Vector3(1f, Mathf.Clamp01(growth), 1f);
	}

	public override void EditorSetUp() {
		this.EnsureComponent(planOverlay, out planOverlay);
		base.EditorSetUp();
	}
}
}
