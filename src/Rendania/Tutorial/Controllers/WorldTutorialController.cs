/*
 * Runs the world-map tutorial once the second in-game stage has ended. It holds the loading screen
 * and locks the camera and input. It then plays the intro, cycle and embark sections in order,
 * each advancing TutorialPhase and waiting for tooltip closes, delays or world events. Input is
 * released and locked again between sections, so the player can act only where a step needs it.
 * Cancellation through the destroy token lands in one handler that releases every hold.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Tutorial.Model;
using System;
using System.Threading;
using System.Threading.Tasks;
using UniRx;
using UnityEngine;
using Log = Rendania.Services.Log;

namespace Rendania.Tutorial.Controllers {

	public class WorldTutorialController : WorldMB {

		private bool tooltipClosed;
		private Rendania.Model.Configs.TutorialsConfig Config => MB.Settings.tutorialsConfig;

		private Rendania.Tutorial.Model.TutorialPhase Phase => MB.TutorialService.Phase.Value;

		private void Start() {
			MB.TutorialService.AddLoadingCallback(SetUp);
		}

		private void SetUp() {
			CheckForTutorialVisit();
			PrepareForEvents();
		}

		private void PrepareForEvents() {
			MB.BlackboardService.TutorialTooltipClosed
				.Subscribe(OnTooltipClosed)
				.AddTo(this);
		}

		private void CheckForTutorialVisit() {
			if (MB.TutorialService.IsFinishedOrDisabled())
				return;

			ClampTutorialPhase();

			if (Phase == TutorialPhase.Tut2End) {
				StartWorldTutorial();
			}
		}

		private void ClampTutorialPhase() {
			// A phase from WorldIntro up to but not including WorldEnd goes back to Tut2End. The
			// unfinished world tutorial then restarts, because Tut2End starts it just below.
			if (Phase >= TutorialPhase.WorldIntro && Phase < TutorialPhase.WorldEnd)
				MB.TutorialService.ResetTo(TutorialPhase.Tut2End);
		}

		private void StartWorldTutorial() {
			LockLoadingScreen();
			SetPhase(TutorialPhase.WorldIntro);
			ShowWorldTutorial().Forget();
		}

		private async UniTaskVoid ShowWorldTutorial() {
			try {
				LockCamera();
				LockInput();
				await ShowWorldIntroTutorial();
				await ShowCycleTutorial();
				await ShowEmbarkTutorial();
			} catch (OperationCanceledException) {
				ReleaseLoadingScreen();
				ReleaseCamera();
				ReleaseInput();
			}
		}

		private async UniTask ShowWorldIntroTutorial() {
			await Tasks.WaitUntil(WorldLoaded, GetDestroyToken());
			await Tasks.DelayFrame(2, GetDestroyToken());

			// A 0.01 s move places the camera at its start position before the loading screen
			// hides.
			await MoveCamera(
				Config.worldIntroInitialCameraPosition,
				Ease.Linear,
				0.01f);

			ReleaseLoadingScreen();

			await Tasks.DelaySec(Config.worldIntroMovementDelay, GetDestroyToken(), true);

			// This move is not awaited, so the intro tooltip can be closed while the camera is
			// still moving.
			MoveCamera(
					Config.worldIntroTargetCameraPosition,
					Config.worldIntroMovementEase,
					Config.worldIntroMovementDuration)
				.Forget();

			await WaitForClosingTooltip();

			ForceFinishCycle();

			SetPhase(TutorialPhase.CapitalGoal);

			EnsureResourcesForUpgrade();

			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.CapitalUpgrade);

			// Input opens here so the player can buy an upgrade; ShowCycleTutorial locks it again.
			ReleaseInput();

			await WaitForAnyUpgradeBought();

			// The capital counts as closed at the next OnWorldEnabled emission.
			await WaitForCapitalClosed();

			HideTooltip();
		}

		private async UniTask ShowCycleTutorial() {
			LockInput();

			SetPhase(TutorialPhase.CycleIntro);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.CyclePreFinish);
			// Waits for the next CycleEnded emission, then hides the pre-finish tooltip.
			await WaitForNewCycle();
			HideTooltip();
		}

		private async Task ShowEmbarkTutorial() {
			SetPhase(TutorialPhase.EmbarkIntro);
			// Input and camera stay locked for this delay after the embark tooltip appears. After
			// it, both open so the player can pick a field.
			await Tasks.DelaySec(Config.worldEmbarkIntroInputReleaseDelay, GetDestroyToken(), true);
			ReleaseInput();
			ReleaseCamera();
			// A field counts as picked when its preview is shown.
			await WaitForFieldPicked();
			HideTooltip();

			SetPhase(TutorialPhase.EmbarkCaravans);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.EmbarkDifficulty);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.EmbarkPoints);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.WorldCTA);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.WorldEnd);
			PlayEndSound();
		}

		private void LockCamera() {
			WorldController.CameraController.MovementLock.Lock(this);
			WorldController.CameraController.ZoomLock.Lock(this);
		}

		private void ReleaseCamera() {
			WorldController.CameraController.MovementLock.Release(this);
			WorldController.CameraController.ZoomLock.Release(this);
		}

		private void SetPhase(TutorialPhase phase) {
			Log.Info($"[TUT] has moved to {phase}");
			MB.TutorialService.Progress(phase);
		}

		private UniTask WaitForClosingTooltip() {
			this.tooltipClosed = false;
			return Tasks.WaitUntil(() => tooltipClosed, GetDestroyToken());
		}

		/// <summary>
		/// Acts only before the first upgrade is bought. For each price currency the player cannot
		/// afford, it adds the shortfall: a price of 50 with 20 owned adds 30, so the player has
		/// exactly the price.
		/// </summary>
		private void EnsureResourcesForUpgrade() {
			if (WorldMB.CapitalService.AnyUpgradeBought())
				return;

			foreach (var metaCurrencyRef in Config.firstUpgrade.price) {
				if (!MB.MetaEconomyService.Have(metaCurrencyRef.ToCurrency())) {
					MB.MetaEconomyService.Add(
						new Rendania.Model.MetaCurrency(
							metaCurrencyRef.Name,
							metaCurrencyRef.amount - MB.MetaEconomyService.GetAmount(metaCurrencyRef.Name)));
				}
			}
		}

		private void OnTooltipClosed() {
			this.tooltipClosed = true;
		}

		private async UniTask MoveCamera(Vector3 target, Ease ease, float duration) {
			await WorldController.CameraController.transform.DOMove(target, duration)
				.SetEase(ease)
				.AsyncWaitForCompletion()
				.AsUniTask();
		}

		private void LockLoadingScreen() {
			MB.Controller.ShowLoadingScreen(this);
		}

		private void ReleaseLoadingScreen() {
			MB.Controller.HideLoadingScreen(this);
		}

		private void LockInput() {
			MB.InputService.LockInput(this);
		}

		private void ReleaseInput() {
			MB.InputService.ReleaseInput(this);
		}

		private void ForceFinishCycle() {
			WorldMB.WorldCalendarService.ForceCycleEnd();
		}

		private void HideTooltip() {
			MB.TooltipsService.Get<Rendania.Tutorial.Views.TutorialTooltip>()?.AnimateHide();
		}

		private bool WorldLoaded() =>
			WorldMB.WorldServices.Loaded;

		private void PlayEndSound() {
			MB.SoundsManager.PlaySoundEffect(MB.Sounds.TutorialWorldEnd);
		}

		private UniTask WaitForAnyUpgradeBought() {
			return Tasks.WaitUntil(WorldMB.CapitalService.AnyUpgradeBought, GetDestroyToken());
		}

		private UniTask WaitForCapitalClosed() {
			return Tasks.WaitForObservable(WorldMB.WorldBlackboardService.OnWorldEnabled, this, GetDestroyToken());
		}

		private UniTask WaitForNewCycle() {
			return Tasks.WaitForObservable(WorldMB.WorldBlackboardService.CycleEnded, this, GetDestroyToken());
		}

		private UniTask WaitForFieldPicked() {
			return Tasks.WaitForObservable(WorldMB.WorldBlackboardService.OnFieldPreviewShown, this, GetDestroyToken());
		}
	}

}
