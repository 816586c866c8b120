/*
 * Publishes the mouse position projected onto the world's z = 0 plane, refreshed every frame once
 * world services finish loading.
 */
using System;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public class WorldInputService : Service, IWorldInputService
    {
        public ReactiveProperty<Vector3> PointerPosition { get; } = new();

        protected override UniTask OnLoading()
        {
            // Subscribing waits for the world loading callback, while this loading step completes
            // at once.
            Serviceable.WorldServices.AddLoadingCallback(SetUpUpdate);
            return UniTask.CompletedTask;
        }

        private void SetUpUpdate()
        {
            Serviceable.RXService.EveryUpdate()
                .Subscribe(_ => UpdateGamePointer())
                .AddTo(destroyDisposables);
        }

        private void UpdateGamePointer()
        {
            // Each early return keeps the last published position, so the value freezes over UI,
            // while input is locked, or without window focus.
            if (Serviceable.InputService.IsOverUI())
            {
                return;
            }

            if (Serviceable.InputService.IsLocked())
            {
                return;
            }

            if (!Application.isFocused)
            {
                return;
            }

            Plane plane = new(Vector3.forward, Vector3.zero);
            Ray ray = Serviceable.WorldController.MainCamera.ScreenPointToRay(Input.mousePosition);

            // Raycast fails when the ray is parallel to the plane or points away from it, leaving
            // the value unchanged.
            if (plane.Raycast(ray, out float enter))
            {
                PointerPosition.Value = ray.GetPoint(enter);
            }
        }
    }
}
