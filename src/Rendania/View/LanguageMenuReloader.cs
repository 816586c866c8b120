/*
 * Reloads the menu scene each time the texts change after they have been loaded, so the menu picks
 * up the new texts.
 */
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.View
{
    public class LanguageMenuReloader : MB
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

            MB.Controller.LoadMenu().Forget();
        }
    }
}
