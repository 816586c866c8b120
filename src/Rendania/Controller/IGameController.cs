/*
 * In-game controller contract exposing whether loading happened, a bool observable for game start,
 * game services, the camera controller, main and overlay cameras, the HUD canvas, game prefabs and
 * a cancellation token.
 */
using System;
using System.Threading;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.Cameras;
using UnityEngine;

namespace Rendania.Controller
{
    public interface IGameController
    {
        bool WasLoaded { get; }
        IObservable<bool> OnGameStarted { get; }
        IGameServices GameServices { get; }
        CameraController CameraController { get; }
        Camera MainCamera { get; }
        Camera OverlayCamera { get; }
        Canvas HUD { get; }
        GamePrefabs GamePrefabs { get; }
        
        CancellationToken GetToken();
    }
}
