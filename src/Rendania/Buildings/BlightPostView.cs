/*
 * View of a blight post with a plan overlay that is shown while the post is being placed and
 * hidden once it is placed.
 */
using UnityEngine;

namespace Rendania.Buildings {
public class BlightPostView : ProductionBuildingView {
	[SerializeField] SimplePlanOverlay planOverlay;

	public void ShowPlacingStarted(BlightPost post) => planOverlay.Show(post);
	public void ShowPlaced() => planOverlay.Hide();

	public override void EditorSetUp() {
		base.EditorSetUp();
		this.EnsureComponent(planOverlay, out planOverlay);
	}
}
}
