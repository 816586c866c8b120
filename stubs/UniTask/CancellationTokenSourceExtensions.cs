// Stand-in for Cysharp's UniTask GetCancellationTokenOnDestroy: a token cancelled when the object is destroyed.
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class CancellationTokenSourceExtensions
    {
        static readonly ConditionalWeakTable<GameObject, CancellationTokenSource> sources = new ConditionalWeakTable<GameObject, CancellationTokenSource>();

        public static CancellationToken GetCancellationTokenOnDestroy(this Component component)
            => component.gameObject.GetCancellationTokenOnDestroy();

        /// <summary>
        /// UniTask keeps this token on an AsyncDestroyTrigger component that it adds to the object;
        /// this stub adds no component.
        /// </summary>
        public static CancellationToken GetCancellationTokenOnDestroy(this GameObject gameObject)
        {
            if (gameObject.isDestroyed)
                return new CancellationToken(true);
            if (sources.TryGetValue(gameObject, out var existing))
                return existing.Token;
            var source = new CancellationTokenSource();
            sources.Add(gameObject, source);
            gameObject.Destroyed += source.Cancel;
            return source.Token;
        }
    }
}
