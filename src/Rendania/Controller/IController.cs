/*
 * Application controller contract: scene-loading observables carrying an int, the app services,
 * settings, build data, prefabs and sounds, async loads of the menu, game, world map, intro and
 * transition, loading-screen visibility keyed by an owner object, error popups chosen by mode, and
 * a cancellation token.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.Sound;

namespace Rendania.Controller
{
    /// <summary>
    /// Selects which error popup ShowErrorPopup presents.
    /// </summary>
    public enum ErrorPopupMode
    {
        Loading,
        Validation,
        SavesIO,
    }


    public interface IController
    {
        IObservable<int> OnSceneLoadingStarted { get; }
        IObservable<int> OnSceneLoadingTransition { get; }
        IObservable<int> OnSceneLoadingFinished { get; }
        IServices AppServices { get; }
        Settings Settings { get; }
        BuildData Build { get; }
        Prefabs Prefabs { get; }
        SoundReferences Sounds { get; }
        ISoundsManager SoundsManager { get; }

        UniTask LoadMenu();
        UniTask LoadGame();
        UniTask LoadWorldMap();
        UniTask LoadIntro();
        UniTask LoadTransition();
        void ShowLoadingScreen(object owner);
        void HideLoadingScreen(object owner);
        void ShowErrorPopup(ErrorPopupMode mode);
        CancellationToken GetToken();
    }
}
