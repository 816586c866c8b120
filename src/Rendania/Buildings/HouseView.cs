/*
 * Visuals for a house: the plan overlay and hearth-area request while placing, an animator flag
 * for residents, and a missing-hearth problem icon.
 */
using Rendania.Services;
using UnityEngine;
using UnityEngine.AI;
using Rendania.Buildings;

namespace Rendania.Buildings {
public class HouseView : BuildingView {
	const string InhabitedAnimFlag = "Inhabited";

	[SerializeField] HousePlanOverlay planOverlay;
	[SerializeField] GameObject noHearthIcon;
	[SerializeField] Animator animator;

	public void ShowPlacingStarted(House house) {
		planOverlay.Show(house);
		ShowHearthsArea();
	}
	public void ShowPlaced() {
		planOverlay.Hide();
		ReleaseHeartsArea();
	}

	public void ShowPlacingCanceled() {
		ReleaseHeartsArea();
	}

	public void ShowMoved() {
		ReleaseHeartsArea();
	}

	void ShowHearthsArea() => GameMB.GameBlackboardService.OnHearthAreaRequested.OnNext();
	/// <summary>
	/// Placing start requests the hearth area, and placed, canceled and moved each release it.
	/// </summary>
	void ReleaseHeartsArea() => GameMB.GameBlackboardService.OnHearthAreaReleased.OnNext();

	public void ShowInhabited(int villagers) {
		// The animator is optional; without one, occupancy is not shown.
		if (animator) {
			animator.SetBool(InhabitedAnimFlag, villagers > 0);
		}
	}

	public void ShowHearthStatus(bool hasAccess) {
		// An active icon means no access, so when activeSelf differs from hasAccess the icon is
		// already correct. Returning early here avoids rebuilding icons on every slow update.
		if (noHearthIcon.activeSelf != hasAccess) {
			return;
		}

		noHearthIcon.SetActive(!hasAccess);
		RebuildIcons();
	}

	public override void EditorSetUp() {
		this.EnsureComponent(planOverlay, out planOverlay);
		this.EnsureComponent(animator, out animator);
		EnsureComponent(noHearthIcon, out noHearthIcon, "UI/ProblemIcon");

		base.EditorSetUp();
	}
}
}
