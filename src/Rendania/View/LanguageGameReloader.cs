/*
 * When the loaded texts change, it saves the game state, asks the save service to load and reloads
 * the game scene so every text is rebuilt. Changes that arrive before the texts are loaded are
 * ignored.
 */
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.View
{
    public class LanguageGameReloader : GameMB
    {
        void Start()
        {
            MB.TextsService.OnTextsChanged
                .Subscribe(ReloadScene)
                .AddTo(this);
        }

        void ReloadScene()
        {
            if (!MB.TextsService.Loaded)
                return;

            ReloadSceneAsync().Forget();
        }

        async UniTaskVoid ReloadSceneAsync()
        {
            // Awaited, so the save finishes before the load is requested.
            await GameMB.StateService.SaveState();

            MB.GameSaveService.RequestLoading();

            MB.Controller.LoadGame().Forget();
        }
    }
}
