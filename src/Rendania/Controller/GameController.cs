/*
 * Singleton controller for the game scene. It exposes its game services, the start signal, and
 * camera, HUD and prefab references set in the inspector.
 */
using System;
using System.Threading;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.Cameras;
using UniRx;
using UnityEngine;

namespace Rendania.Controller
{
    public partial class GameController : MB, IGameController
    {
        public static IGameController Instance { get; private set; }

        /// <summary>
        /// False while the services are still loading, and after the controller is destroyed.
        /// </summary>
        public new static bool IsGameActive => Instance != null && Instance.GameServices != null && Instance.GameServices.Loaded;

        public new bool WasLoaded { get; private set; }
        public IObservable<bool> OnGameStarted => onGameStarted;
        public new IGameServices GameServices { get; private set; }
        public CameraController CameraController => cameraController;
        public Camera MainCamera => mainCamera;
        public Camera OverlayCamera => overlayCamera;
        public Canvas HUD => hud;
        public GamePrefabs GamePrefabs => gamePrefabs;

        [SerializeField] private CameraController cameraController;
        [SerializeField] private Camera mainCamera;
        [SerializeField] private Camera overlayCamera;
        [SerializeField] private Canvas hud;
        [SerializeField] private GamePrefabs gamePrefabs;

        /// <summary>
        /// A plain `Subject` does not replay, so subscribers added after the game starts do not get
        /// the start value.
        /// </summary>
        private readonly Subject<bool> onGameStarted = new Subject<bool>();

        /// <summary>
        /// Returns the same destroy token that cancels the startup wait.
        /// </summary>
        public CancellationToken GetToken() => GetDestroyToken();
    }
}
