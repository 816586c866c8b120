/*
 * Runs the two in-game tutorial stages once the tutorial service has loaded. Setup first resets a
 * half-finished stage to its start. It then launches the first or second stage as a
 * fire-and-forget sequence that holds the loading screen and locks time, and in the second stage
 * the camera too. The sequence advances TutorialPhase step by step, and each step waits for a
 * tooltip to close, a player action or a delay. All tooltip waits share the tooltipClosed flag,
 * which the blackboard event sets. Rewards for a finished stage are consumed when a game result
 * arrives.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Tutorial.Model;
using System.Linq;
using System.Threading;
using UniRx;
using UnityEngine;
using Log = Rendania.Services.Log;

namespace Rendania.Tutorial.Controllers {

	public class GameTutorialController : GameMB {

		private bool tooltipClosed;
		private Rendania.Model.Configs.TutorialsConfig Config => MB.Settings.tutorialsConfig;

		private Rendania.Tutorial.Model.TutorialPhase Phase => MB.TutorialService.Phase.Value;

		private void Start() {
			MB.TutorialService.AddLoadingCallback(SetUp);
		}

		private void SetUp() {
			CheckForTutorialGame();
			PrepareForEvents();
		}

		private void PrepareForEvents() {
			GameMB.ReputationService.OnGameResult
				.Subscribe(CheckForGameRewards)
				.AddTo(this);
			MB.BlackboardService.TutorialTooltipClosed
				.Subscribe(OnTooltipClosed)
				.AddTo(this);
		}

		private void CheckForTutorialGame() {
			if (MB.TutorialService.IsFinishedOrDisabled())
				return;

			// A loaded game whose phase is Tut1End does not start the second stage; only a new
			// game at that phase does.
			if (IsResumingTutorialGame())
				return;

			ClampTutorialPhase();

			switch (Phase) {
				case TutorialPhase.None: StartFirstTutorialGame(); break;
				case TutorialPhase.Tut1End: StartSecondTutorialGame(); break;
			}
		}

		/// <summary>
		/// Relies on the order of TutorialPhase. Any phase strictly between None and Tut1End goes
		/// back to None, and any phase strictly between Tut1End and Tut2End goes back to Tut1End,
		/// so an unfinished stage restarts from its beginning.
		/// </summary>
		private void ClampTutorialPhase() {
			if (Phase > TutorialPhase.None && Phase < TutorialPhase.Tut1End)
				MB.TutorialService.ResetTo(TutorialPhase.None);
			if (Phase > TutorialPhase.Tut1End && Phase < TutorialPhase.Tut2End)
				MB.TutorialService.ResetTo(TutorialPhase.Tut1End);
		}

		private void StartFirstTutorialGame() {
			LockLoadingScreen();
			ShowFirstTutorial(GetDestroyToken()).Forget();
		}

		private void StartSecondTutorialGame() {
			LockLoadingScreen();
			SetPhase(TutorialPhase.Tut2Input);
			ShowSecondTutorial(GetDestroyToken()).Forget();
		}

		private async UniTaskVoid ShowFirstTutorial(CancellationToken token) {
			LockTime();

			await Tasks.WaitUntil(GameLoaded, token);
			// Two extra frames pass after loading before the loading screen is released and the
			// first phase is shown.
			await Tasks.DelayFrame(2, token);

			ReleaseLoadingScreen();

			SetPhase(TutorialPhase.CameraControl);
			await Tasks.DelayFrame(2, token);
			await Tasks.WaitUntil(CameraHasMoved, token);
			await Tasks.DelaySec(Config.cameraControlLinger, token, true);
			HideTooltip();

			SetPhase(TutorialPhase.Impatience);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.Reputation);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.ReputationPick);
			await Tasks.WaitUntil(BuildingWasPicked, token);
			HideTooltip();

			SetPhase(TutorialPhase.TimeControl);
			// Time is released without auto-unpause, so the player must resume it; TimeResumed
			// then waits for that.
			UnlockTime(false);
			await Tasks.WaitUntil(TimeResumed, token);
			HideTooltip();

			SetPhase(TutorialPhase.Wood);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.Tut1End);
		}

		private async UniTaskVoid ShowSecondTutorial(CancellationToken token) {
			LockTime();
			LockCamera();

			await Tasks.WaitUntil(GameLoaded, token);
			await Tasks.DelayFrame(2, token);

			ReleaseLoadingScreen();

			// AnyInputRead also counts a closed tooltip, so either any input or closing the intro
			// tooltip moves the sequence on.
			await Tasks.WaitUntil(AnyInputRead, token);
			HideTooltip();

			// resolve intro
			await Tasks.DelaySec(Config.resolvePreDelay, token, true);
			SetPhase(TutorialPhase.ResolveLow);
			await Tasks.DelaySec(Config.lowResolveDelay, token, true);
			// The first race's resolve is tweened to -1, then to the x of its reputation
			// threshold, then back to its initial value. None of these tweens is awaited.
			SetFirstRaceResolve(-1f);
			await WaitForClosingTooltip();
			SetPhase(TutorialPhase.ResolveHigh);
			await Tasks.DelaySec(Config.highResolveDelay, token, true);
			SetFirstRaceResolve(GameMB.RacesService.Races.First()
				.resolveForReputationTreshold.x);
			await WaitForClosingTooltip();
			SetFirstRaceResolve(GameMB.RacesService.Races.First().initialResolve);

			// needs intro
			SetPhase(TutorialPhase.Needs);
			await Tasks.DelaySec(Config.needsInitialDelay, token, true);
			ShowRacePanel();
			await WaitForClosingTooltip();

			// many needs
			SetPhase(TutorialPhase.NeedsMany);
			HideRacePanel();
			await WaitForClosingTooltip();

			// farm intro
			SetPhase(TutorialPhase.Farm);
			await ZoomOnFarmingSpot(token);

			SetPhase(TutorialPhase.Tut2Goal);
			await WaitForClosingTooltip();

			SetPhase(TutorialPhase.Tut2End);
			UnlockCamera();
			UnlockTime();
		}

		private void ShowRacePanel() {
			GameMB.GameBlackboardService.OnRacePanelShowRequested.OnNext(GameMB.RacesService.Races.First());
		}

		private void HideRacePanel() {
			GameMB.GameBlackboardService.OnRacePanelHideRequested.OnNext(GameMB.RacesService.Races.First());
		}

		/// <summary>
		/// Clears the flag before waiting, so a tooltip closed earlier does not end this wait.
		/// Destroying the object cancels the wait through its token.
		/// </summary>
		private UniTask WaitForClosingTooltip() {
			this.tooltipClosed = false;
			return Tasks.WaitUntil(() => tooltipClosed, GetDestroyToken());
		}

		private void OnTooltipClosed() {
			this.tooltipClosed = true;
		}

		private void SetFirstRaceResolve(float amount) {
			string race = GameMB.RacesService.Races.First().Name;
			// Tweens from the current resolve to amount, reading and writing through
			// ResolveService on each tween step.
			DOTween.To(() => GameMB.ResolveService.GetResolveFor(race), v => GameMB.ResolveService.SetRaceResolve(race, v), amount,
					Config.resolveBarAnimationDuration)
				.SetEase(Config.resolveBarAnimationEase);
		}

		private async UniTask ZoomOnFarmingSpot(CancellationToken token) {
			// The starting position is captured so the camera returns there after the grass
			// highlight is removed.
			var initialPos = GameMB.GameController.CameraController.Position;

			await HighlightGrass();
			await MoveCamera(Config.farmMovementPosition, Config.farmMovementDuration);
			await WaitForClosingTooltip();
			await UnHighlightGrass();
			await MoveCamera(initialPos, Config.farmMovementDuration);
		}

		private async UniTask MoveCamera(Vector3 target, float duration) {
			await GameMB.GameController.CameraController.transform.DOMove(target, duration)
				.SetEase(Config.farmMovementEase)
				.AsyncWaitForCompletion()
				.AsUniTask();
		}

		private void SetPhase(TutorialPhase phase) {
			Log.Info($"[TUT] has moved to {phase}");
			MB.TutorialService.Progress(phase);
		}

		private bool CameraHasMoved() =>
			GameMB.GameController.CameraController.movementVelocity.magnitude >= 0.1f;

		private bool AnyInputRead() =>
			MB.InputService.WasTriggeredAny() ||
			tooltipClosed;

		/// <summary>
		/// A pick counts as done once no reputation rewards remain to collect.
		/// </summary>
		private bool BuildingWasPicked() =>
			GameMB.ReputationRewardsService.RewardsToCollect.Value == 0;

		/// <summary>
		/// A time scale above 0.1 counts as resumed, so a near-zero scale still counts as paused.
		/// </summary>
		private bool TimeResumed() =>
			Time.timeScale > 0.1f;

		private void LockTime() {
			GameMB.TimeScaleService.Lock(this, OnPlayerTryingToUnpause, true);
		}

		private void UnlockTime(bool autoUnpause = true) {
			GameMB.TimeScaleService.Release(this, autoUnpause);
		}

		private void LockCamera() {
			GameMB.GameController.CameraController.MovementLock.Lock(this);
			GameMB.GameController.CameraController.ZoomLock.Lock(this);
			GameMB.GameController.CameraController.RotationLock.Lock(this);
		}

		private void UnlockCamera() {
			GameMB.GameController.CameraController.MovementLock.Release(this);
			GameMB.GameController.CameraController.ZoomLock.Release(this);
			GameMB.GameController.CameraController.RotationLock.Release(this);
		}

		private void LockLoadingScreen() {
			MB.Controller.ShowLoadingScreen(this);
		}

		private void ReleaseLoadingScreen() {
			MB.Controller.HideLoadingScreen(this);
		}

		private void OnPlayerTryingToUnpause() {
		}

		private bool GameLoaded() =>
			GameMB.GameServices.Loaded;

		private bool IsResumingTutorialGame() {
			return GameMB.GameController.WasLoaded && Phase == TutorialPhase.Tut1End;
		}

		private void CheckForGameRewards() {
			// The phase at the time of the game result decides the rewards: Tut1End consumes the
			// first list and Tut2End the second.
			if (Phase == TutorialPhase.Tut1End) {
				foreach (var reward in Config.Tutorial1Rewards)
					reward.Consume();
			}

			if (Phase == TutorialPhase.Tut2End) {
				foreach (var reward in Config.Tutorial2Rewards)
					reward.Consume();
			}
		}

		private void OnDestroy() {
			// Releases the loading screen hold if this object is destroyed partway through a
			// sequence. The release is skipped when the controller is already gone.
			if (MB.Controller != null)
				this.ReleaseLoadingScreen();
		}

		private void HideTooltip() {
			MB.TooltipsService.Get<Rendania.Tutorial.Views.TutorialTooltip>()?.AnimateHide();
		}

		private async UniTask HighlightGrass() {
			foreach (var field in GameMB.MapService.Fields.objects) {
				if (IsFreeGrass(field))
					field.Mark();
			}

			// One frame is yielded after marking, before the caller moves the camera.
			await Tasks.Yield(GetDestroyToken());
		}

		private async UniTask UnHighlightGrass() {
			foreach (var field in GameMB.MapService.Fields.objects) {
				if (IsFreeGrass(field))
					field.UnMark();
			}

			await Tasks.Yield(GetDestroyToken());
		}

		/// <summary>
		/// A field counts as free grass when it is grass, MapService reports it empty, and it is
		/// not a glade.
		/// </summary>
		private bool IsFreeGrass(Rendania.View.Field field) =>
			field.Type == Rendania.Model.FieldType.Grass &&
			GameMB.MapService.IsFieldEmpty(field.X, field.Y) &&
			!GameMB.GladesService.IsGlade(field.Pos);

	}

}
