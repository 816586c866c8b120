using System;
using System.IO;
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services {
// The settlement's save file (Save.save in the profile's folder). Before the game scene loads, the caller asks
// for a new game or for the stored one; a dev save can be injected to be loaded instead of the file.
public class GameSaveService : MetaService, IGameSaveService {

  public const string SaveFileName = "Save.save";

  public ReactiveProperty<bool> IsSaving { get; } = new(false);

  private bool isNewGame;
  private GameState injectedSave;

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.MetaStateService,
    Serviceable.SavesSupportService
  };

  // A new game unless a save is injected, or the stored save is of the game in progress and no new one was asked for.
  public bool IsNewGame() => injectedSave == null && (isNewGame || !IsSaveStored() || !Serviceable.MetaStateService.Gameplay.hasActiveGame);

  public bool IsSaveStored() => File.Exists(GetSavePath());

  // The game in progress is left: the meta state forgets it too (TutorialService asks this of a new instance).
  public void RequestNewGame() {
    isNewGame = true;
    injectedSave = null;
    Serviceable.MetaStateService.Gameplay.hasActiveGame = false;
  }

  public void RequestLoading() {
    isNewGame = false;
  }

  public void InjectSave(GameState state) {
    injectedSave = state;
  }

  public async UniTask<GameState> LoadState() {
    if (injectedSave != null) {
      var state = injectedSave;
      // An injected save is used once; the next load reads the file again.
      injectedSave = null;
      return state;
    }

    return await Serviceable.SavesIOService.Get<GameState>(GetSavePath(), Texts.SaveFiles.GameSaveNameKey);
  }

  public async UniTask SaveState(GameState state) {
    IsSaving.Value = true;
    try {
      // at the frame's end, once the actors have stored where they stand
      await UniTask.Yield(PlayerLoopTiming.PostLateUpdate, DestroyToken);
      ForceSaveState(state);
    } catch (Exception e) when (!(e is OperationCanceledException)) {
      Serviceable.Controller.ShowErrorPopup(ErrorPopupMode.SavesIO);
      // what awaits the save stops (the Quit stays, for the popup's button to save and leave)
      throw;
    } finally {
      // IsSaving is cleared after a failure or a cancellation as well.
      IsSaving.Value = false;
    }
  }

  /// <summary>
  /// This writes at once, without the frame-end wait or the IsSaving flag.
  /// </summary>
  public void ForceSaveState(GameState state) {
    // The check only runs with assertions on; otherwise a null state goes straight to JsonIO.
    if (DebugModes.Assertions) UnityEngine.Assertions.Assert.IsNotNull(state, "Can't save! Game is not running!");

    JsonIO.SaveToFile(state, GetSavePath());
    Log.Info("[GS] Game save completed!");
  }

  private string GetSavePath() => Path.Combine(Serviceable.ProfilesService.GetFolderPath(), SaveFileName);

}
}
