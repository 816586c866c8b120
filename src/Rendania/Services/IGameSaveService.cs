/*
 * Save and load contract for GameState, reached through IMetaServices.GameSaveService. SaveState
 * and LoadState return a UniTask and can be awaited, but ForceSaveState returns void and gives the
 * caller nothing to await.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services {
public interface IGameSaveService : IMetaService {
  ReactiveProperty<bool> IsSaving { get; }
  bool IsNewGame();
  bool IsSaveStored();
  void RequestNewGame();
  void RequestLoading();
  void InjectSave(GameState state);
  UniTask SaveState(GameState state);
  UniTask<GameState> LoadState();
  void ForceSaveState(GameState state);
}
}
