/*
 * On a texts change after loading, it saves the meta and world state and then reloads the world
 * map; unlike the game reloader, none of these calls is awaited.
 */
using UniRx;

namespace Rendania.View
{
    public class LanguageWorldReloader : GameMB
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

            ReloadSceneAsync();
        }

        void ReloadSceneAsync()
        {
            MB.MetaStateService.SaveState();
            MB.WorldStateService.SaveState();
            MB.Controller.LoadWorldMap();
        }
    }
}
