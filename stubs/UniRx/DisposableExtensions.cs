// Stand-in for UniRx's DisposableExtensions.AddTo: a subscription lives as long as a collection, or as a GameObject
// (it is disposed when the GameObject is destroyed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            if (disposable == null)
                throw new ArgumentNullException(nameof(disposable));
            if (container == null)
                throw new ArgumentNullException(nameof(container));
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return AddTo(disposable, gameObjectComponent.gameObject);
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            // UniRx adds an ObservableDestroyTrigger component to dispose on destroy; this stub
            // hooks the GameObject's Destroyed event and adds no component.
            gameObject.Destroyed += () => disposable.Dispose();
            return disposable;
        }
    }
}
