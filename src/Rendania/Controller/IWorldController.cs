/*
 * World controller contract exposing world services, the main Unity camera and a
 * WorldCameraController.
 */
using Rendania.Services.World;
using Rendania.View.Cameras;
using UnityEngine;

namespace Rendania.Controller
{
    public interface IWorldController
    {
        IWorldServices WorldServices { get; }
        Camera MainCamera { get; }
        WorldCameraController CameraController { get; }
    }
}
