/*
 * Persistent controller for the meta services. `Awake` keeps one instance and creates the
 * services, then loads them under the loading screen once the main controller is ready. The main
 * and game controllers both wait on its `Loaded` flag. `Release` acts only for the registered
 * instance, so destroying through `DestroyController` releases once, and the later `OnDestroy`
 * call returns early.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services;

namespace Rendania.Controller
{
    public class MetaController : MB, IMetaController
    {
        public static IMetaController Instance { get; private set; }

        public new IMetaServices MetaServices { get; private set; }

        private void Awake()
        {
            if (!EnforceSingleton())
                return;

            DontDestroyOnLoad(gameObject);
            MetaServices = new Rendania.Services.MetaServices();
            MetaServices.CreateServices();
            CallWhenControllerReady(() => LoadServices().Forget());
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

        private async UniTaskVoid LoadServices()
        {
            Controller.ShowLoadingScreen(this);
            await MetaServices.Load();
            Controller.HideLoadingScreen(this);
        }

        public void DestroyController()
        {
            // `Release` runs before `Destroy`, clearing `Instance`, so the `Release` from
            // `OnDestroy` then does nothing.
            Release();
            Destroy(gameObject);
        }

        private void OnDestroy() => Release();

        private void Release()
        {
            if (!Equals(Instance))
                return;

            MetaServices?.Destroy();
            Instance = null;
            // Null-conditional because the main controller may already be gone when this one is
            // destroyed.
            Controller?.HideLoadingScreen(this);
        }
    }
}
