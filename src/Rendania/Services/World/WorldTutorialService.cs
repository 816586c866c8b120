/*
 * Starts the tutorial games when the world loads or on replay. The saved tutorial phase decides
 * which game runs: with none started the first game runs, and once the first has ended the second
 * runs. At Tut2Start or later, or with the tutorial finished or disabled, nothing happens.
 * Starting a game shows a loading screen, requests a new game, loads the intro or the game scene
 * and hides the loading screen after one second.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Tutorial.Model;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rendania.Services.World {
public class WorldTutorialService : Service, IWorldTutorialService {
	private TutorialPhase Phase => Serviceable.TutorialService.Phase.Value;

	protected override IService[] GetDependencies() => new IService[] { Serviceable.WorldServices.WorldMapService };

	protected override async UniTask OnLoading() {
		CheckForTutorialGame();

		await Tasks.Yield(DestroyToken);
	}

	private void CheckForTutorialGame() {
		if (AreTutorialGamesFinished())
			return;

		ClampTutorialPhase();

		switch (Phase) {
			case TutorialPhase.None:
				StartFirstTutorialGame();
				break;
			case TutorialPhase.Tut1End:
				StartSecondTutorialGame();
				break;
			default:
				Log.Error($"Tutorial half-finished in {Phase}. Ignoring!");
				break;
		}
	}

	private bool AreTutorialGamesFinished() => Serviceable.TutorialService.IsFinishedOrDisabled() || Phase >= TutorialPhase.Tut2Start;

	private void ClampTutorialPhase() {
		// A phase stuck partway through a tutorial game is reset to that game's start, so an
		// interrupted game is replayed from the beginning rather than resumed.
		if (Phase > TutorialPhase.None && Phase < TutorialPhase.Tut1End)
			Serviceable.TutorialService.ResetTo(TutorialPhase.None);

		if (Phase > TutorialPhase.Tut1End && Phase < TutorialPhase.Tut2Start)
			Serviceable.TutorialService.ResetTo(TutorialPhase.Tut1End);
	}

	private void StartFirstTutorialGame() {
		PrepareFirstTutorialGame();
		StartGame();
	}

	private void StartSecondTutorialGame() {
		PrepareSecondTutorialGame();
		StartGame();
	}

	private void PrepareFirstTutorialGame() {
		new TutorialGameConditionsCreator()
			.CreateFirstTutorialConditions();
	}

	private void PrepareSecondTutorialGame() {
		new TutorialGameConditionsCreator()
			.CreateSecondTutorialConditions();
	}

	private void StartGame() {
		Serviceable.Controller.ShowLoadingScreen(this);
		Serviceable.GameSaveService.RequestNewGame();

		LoadNextScene();

		ReleaseLoadingScreen();
	}

	/// <summary>
	/// Scene loads are launched without awaiting, so this one-second timer starts as soon as they
	/// are launched.
	/// </summary>
	private void ReleaseLoadingScreen() =>
		Serviceable.RXService.Timer(1.0f)
				   .Subscribe(_ => Serviceable.Controller.HideLoadingScreen(this));

	private void LoadNextScene() {
		if (ShouldLoadIntro()) {
			// Marked before loading, so the intro plays only once.
			Serviceable.TutorialService.MarkIntroCompleted();
			Serviceable.Controller.LoadIntro().Forget();
		} else
			Serviceable.Controller.LoadGame().Forget();
	}

	public void ReplayTutorial() {
		Serviceable.TutorialService.ResetTutorial();

		CheckForTutorialGame();
	}
	
	private bool ShouldLoadIntro() {
		if (Serviceable.Build.skipIntro)
			return false;

		return !Serviceable.MetaStateService.Tutorial.introCompleted;
	}
}
}
