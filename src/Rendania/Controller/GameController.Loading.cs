/*
 * Runs the game scene's startup. `Awake` keeps a single instance, then creates the game services,
 * shows the loading screen, waits for the meta services to finish loading, records whether a save
 * exists, and loads the services. It then hides the screen and emits on `OnGameStarted`.
 * `OnDestroy` undoes this only for the registered instance.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;

namespace Rendania.Controller
{
    public partial class GameController
    {
        private void Awake()
        {
            if (!EnforceSingleton())
                return;

            InitServices().Forget();
        }

        private bool EnforceSingleton()
        {
            if (Instance != null && !Instance.Equals(this))
            {
                Destroy(gameObject);
                return false;
            }

            Instance = this;
            return true;
        }

        private async UniTask InitServices()
        {
            GameServices = new Rendania.Services.GameServices();
            GameServices.CreateServices();

            Controller.ShowLoadingScreen(this);
            // The wait is cancelled through the destroy token if the controller is destroyed
            // first.
            await UniTask.WaitUntil(() => MetaController.MetaServices.Loaded, cancellationToken: GetDestroyToken());
            WasLoaded = !GameSaveService.IsNewGame();
            await GameServices.Load();

            Controller.HideLoadingScreen(this);
            // The value is true for a new game and false when a save was loaded.
            onGameStarted.OnNext(!WasLoaded);
            Log.Info("Game loading completed");
        }

        private void OnDestroy()
        {
            if (!Equals(Instance))
                return;

            Instance = null;
            Controller.HideLoadingScreen(this);
            GameServices.Destroy();
        }
    }
}
