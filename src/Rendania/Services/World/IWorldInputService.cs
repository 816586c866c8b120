/*
 * Publishes the pointer's current position as a reactive property for subscribers.
 */
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public interface IWorldInputService : IService
    {
        ReactiveProperty<Vector3> PointerPosition { get; }
    }
}
