/*
 * Keeps the trader indicator in step with trade events once the game is ready. A trader's arrival
 * shows the indicator and plays arrival sounds, and departure or assault hides it with sounds. The
 * removal of a trading post hides the indicator or re-checks it. The re-check after setup and
 * after a removal waits one frame before asking whether a trader is in the village.
 */
using Cysharp.Threading.Tasks;
using System.Linq;
using Rendania.Trade.View;
using UniRx;
using UnityEngine;

namespace Rendania.Trade.Controller {

	public class TraderIndicatorController : GameMB {

		[SerializeField] TraderIndicator indicator;

		private void Start() {
			CallWhenGameReady(SetUp);
		}

		private void SetUp() {
			PrepareForEvents();
			RestoreIndicatorNextFrame();
		}

		private void PrepareForEvents() {
			TradeService.OnTraderArrived.Subscribe(OnTraderArrived).AddTo(this);
			TradeService.OnTraderDepartured.Subscribe(OnTraderDeparture).AddTo(this);
			// With exactly one trading post counted the indicator is hidden. With more, it is
			// re-checked next frame and shown again if a trader is still in the village.
			GameBlackboardService.TradingPostRemoved
				.Where(_ => BuildingsService.TradingPosts.Count == 1)
				.Subscribe(indicator.Hide)
				.AddTo(this);
			GameBlackboardService.TradingPostRemoved
				.Where(_ => BuildingsService.TradingPosts.Count > 1)
				.Subscribe(RestoreIndicatorNextFrame)
				.AddTo(this);
			TradeService.OnTraderAssaulted.Subscribe(OnTraderAssaulted).AddTo(this);
		}

		private void RestoreIndicatorNextFrame() {
			RestoreIndicatorNextFrameAsync().Forget();
		}

		private async UniTaskVoid RestoreIndicatorNextFrameAsync() {
			await Tasks.Yield(GetDestroyToken());
			if (TradeService.IsTraderInTheVillage())
				indicator.Show(TradeService.GetCurrentTrader());
		}

		private void OnTraderArrived(Rendania.Model.Trade.TraderModel trader) {
			indicator.Show(trader);
			MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderArrival);
			MB.SoundsManager.PlaySoundEffect(trader.arrivalSound?.GetNext());
		}

		private void OnTraderDeparture(Rendania.Model.Trade.TraderModel trader) {
			// With no trading post left, departure plays no sound and leaves the indicator as it
			// is.
			if (BuildingsService.TradingPosts.Count == 0)
				return;

			indicator.Hide();
			MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderDeparture);
			MB.SoundsManager.PlaySoundEffect(trader.departureSound?.GetNext());
		}

		private void OnTraderAssaulted() {
			indicator.Hide();
			MB.SoundsManager.PlaySoundEffect(MB.Sounds.TraderAssault);
		}

		private void EditorSetUp() {
			this.EnsureComponent(this.indicator, out indicator, "TraderIndicator");
		}

	}

}
