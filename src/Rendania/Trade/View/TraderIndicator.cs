/*
 * Shows a world marker for the current trader at the first trading post, with the trader's icon
 * and a bar that drains over the trader's stay. Show stores the trader and sets the target and
 * icon, then activates the object. While it is active, Unity's per-frame Update refreshes the bar
 * and hides the marker once the stay has run out. Left click focuses the camera on the post and
 * picks it, and right click only hides the marker.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Trade.View {

	public class TraderIndicator : GameMB {

		[SerializeField] private MultiButton button;
		[SerializeField] private Image progressBar;
		[SerializeField] private Image icon;
		[SerializeField] private Rendania.View.UI.WorldIndicator indicator;

		private Rendania.Model.Trade.TraderModel trader;

		private void Start() {
			SetUpButton();
		}

		private void SetUpButton() {
			button.AddListener(OnLeftClicked);
			button.AddRightListener(OnRightClicked);
		}

		public void Show(Rendania.Model.Trade.TraderModel trader) {
			this.trader = trader;
			ResetProgressBar();
			SetUpIndicator();
			SetUpIcon();
			// Computing the bar before activation means the first visible frame shows the real
			// fill rather than the reset value of 1.
			Update();

			SetActive(true);
		}

		private void SetUpIndicator() {
			indicator.SetTarget(GetPos());
		}

		private void SetUpIcon() {
			icon.sprite = trader.icon;
		}

		private void Update() {
			UpdateProgressBar();
		}

		private void ResetProgressBar() {
			progressBar.fillAmount = 1;
		}

		private void UpdateProgressBar() {
			float progress = CalculateProgress();
			this.progressBar.fillAmount = progress;
			if (progress <= 0)
				Hide();
		}

		/// <summary>
		/// Gives the fraction of the stay that is left. For example, with stayingTime 60 and 15
		/// game seconds since lastArrival, the result is 1 - 15/60 = 0.75.
		/// </summary>
		private float CalculateProgress() =>
			1f - ((GameTime - StateService.Trade.lastArrival) / trader.stayingTime);

		private void OnLeftClicked() {
			if (ModeService.BuildingDestructionMode.Value)
				return;

			Rendania.View.Cameras.CameraTarget.Targeter.Focus(GetTarget());
			GameInputService.Pick(BuildingsService.TradingPosts.First().Value);
		}

		private void OnRightClicked() {
			Hide();
		}

		public void Hide() {
			SetActive(false);
		}

		private Vector2Int GetTarget() {
			var trader = BuildingsService.TradingPosts.First().Value;
			return trader.Field + trader.Size;
		}

		private Vector3 GetPos() {
			return BuildingsService.TradingPosts.First().Value.Center;
		}

		private void EditorSetUp() {
			this.EnsureComponent(this.button, out button);
			this.EnsureComponent(this.indicator, out indicator);
			this.EnsureComponent(this.progressBar, out progressBar, "ProgressBar");
			this.EnsureComponent(this.icon, out icon, "Mask/Icon");
			SetActive(false);
		}

	}

}
