/*
 * App-wide controller that persists across scenes. `Awake` keeps one instance, creates the app
 * services from the build data, loads them, waits for the meta controller's services, and then
 * opens the menu. Every scene load emits started, transition and finished events with the scene's
 * position in a fixed name list. The loading screen is held by owner locks, and destroying the
 * controller cancels the shared token before the services are destroyed.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.Sound;
using Rendania.View.Loading;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Rendania.Controller
{
    public class MainController : MB, IController
    {
        /// <summary>
        /// These names are passed straight to `SceneManager`. Their positions in the `SceneIndex`
        /// list, not build indices, are the values the loading events emit.
        /// </summary>
        public const string MenuScene = "Menu";
        public const string WorldMapScene = "WorldMap";
        public const string GameScene = "Game";
        public const string IntroScene = "Intro";
        public const string TransitionScene = "Transition";

        public static IController Instance { get; private set; }

        public IObservable<int> OnSceneLoadingStarted => onSceneLoadingStarted;
        public IObservable<int> OnSceneLoadingTransition => onSceneLoadingTransition;
        public IObservable<int> OnSceneLoadingFinished => onSceneLoadingFinished;

        public IServices AppServices { get; private set; }
        public new Settings Settings => settings;
        public new BuildData Build { get; private set; }
        public new Prefabs Prefabs => prefabs;
        public new SoundReferences Sounds => sounds;
        public new ISoundsManager SoundsManager => soundsManager;

        [SerializeField] private Settings settings;
        [SerializeField] private Prefabs prefabs;
        [SerializeField] private SoundReferences sounds;
        [SerializeField] private SoundsManager soundsManager;
        [SerializeField] private LoadingScreen loadingScreen;
        [SerializeField] private ErrorPopup errorPopup;

        private readonly Subject<int> onSceneLoadingStarted = new Subject<int>();
        private readonly Subject<int> onSceneLoadingTransition = new Subject<int>();
        private readonly Subject<int> onSceneLoadingFinished = new Subject<int>();
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();

        #region SETUP

        private void Awake()
        {
            if (!EnforceSingleton())
                return;

            // Set before any service is created, so the controller and its services survive the
            // scene loads that follow.
            DontDestroyOnLoad(gameObject);
            Build = BuildData.Load();
            AppServices = new AppServices();
            AppServices.CreateServices(Build);
            LoadServices().Forget();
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
            ShowLoadingScreen(this);
            await AppServices.Load();
            // The meta controller starts its own loading only after this controller exists, so
            // this wait polls for it. The token cancels the wait if this controller is destroyed.
            await UniTask.WaitUntil(() => MetaController != null && MetaServices != null && MetaServices.Loaded, cancellationToken: GetToken());
            HideLoadingScreen(this);
            await LoadMenu();
        }

        private void OnDestroy()
        {
            if (!Equals(Instance))
                return;

            // The token is cancelled first, so pending waits and scene loads stop before the
            // services they use are destroyed.
            tokenSource.Cancel();
            AppServices.Destroy();
            Instance = null;
        }

        public CancellationToken GetToken() => tokenSource.Token;

        #endregion

        #region SCENES

        public UniTask LoadMenu() => LoadScene(MenuScene);
        public UniTask LoadGame() => LoadScene(GameScene);
        public UniTask LoadWorldMap() => LoadScene(WorldMapScene);
        public UniTask LoadIntro() => LoadScene(IntroScene);

        /// <summary>
        /// Loads the transition scene without the loading screen or tips. The transition and
        /// finished events are emitted back to back.
        /// </summary>
        public async UniTask LoadTransition()
        {
            var index = SceneIndex(TransitionScene);
            onSceneLoadingStarted.OnNext(index);
            await SceneManager.LoadSceneAsync(TransitionScene).ToUniTask(cancellationToken: GetToken());
            onSceneLoadingTransition.OnNext(index);
            onSceneLoadingFinished.OnNext(index);
        }

        private async UniTask LoadScene(string scene)
        {
            var index = SceneIndex(scene);
            onSceneLoadingStarted.OnNext(index);
            ShowLoadingScreen(this);
            // Tips are shown only while the scene loads and are hidden before the screen is
            // released.
            loadingScreen.ShowTips();
            await SceneManager.LoadSceneAsync(scene).ToUniTask(cancellationToken: GetToken());
            onSceneLoadingTransition.OnNext(index);
            loadingScreen.HideTips();
            HideLoadingScreen(this);
            onSceneLoadingFinished.OnNext(index);
        }

        /// <summary>
        /// Returns the position in this list, or -1 for an unknown name. For example, `GameScene`
        /// gives 2.
        /// </summary>
        private static int SceneIndex(string scene)
            => Array.IndexOf(new[] { MenuScene, WorldMapScene, GameScene, IntroScene, TransitionScene }, scene);

        #endregion

        #region POPUPS

        /// <summary>
        /// Each caller passes itself as the owner and must call `HideLoadingScreen` with the same
        /// object.
        /// </summary>
        public void ShowLoadingScreen(object owner) => loadingScreen.Lock(owner);

        public void HideLoadingScreen(object owner) => loadingScreen.Release(owner);

        public void ShowErrorPopup(ErrorPopupMode mode) => errorPopup.Show(mode);

        #endregion
    }
}
