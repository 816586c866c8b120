using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rendania {
    public static class Tasks {
        public static UniTask DelaySec(float sec, CancellationToken cancellationToken, bool ignoreTimeScale = true) {
            // Seconds are converted to whole milliseconds, truncating the fraction, so 1.25
            // becomes 1250 and 0.0009 becomes 0. By default the delay ignores time scale, so it
            // still elapses while timeScale is 0.
            return UniTask.Delay((int)(sec * 1000), ignoreTimeScale: ignoreTimeScale, PlayerLoopTiming.Update, cancellationToken);
        }

        public static UniTask DelayFrame(int frames, CancellationToken cancellationToken) {
            return UniTask.DelayFrame(frames, PlayerLoopTiming.Update, cancellationToken);
        }

        public static UniTask Yield(CancellationToken cancellationToken) {
            return UniTask.Yield(PlayerLoopTiming.Update, cancellationToken);
        }

        public static UniTask WaitUntil(Func<bool> predicate, CancellationToken cancellationToken) {
            return UniTask.WaitUntil(predicate, PlayerLoopTiming.Update, cancellationToken);
        }

        /// <summary>
        /// The subscription is disposed with owner. If owner is destroyed before the first value
        /// arrives, only cancellation ends the wait. The flag is polled each Update, so completion
        /// lands on a later frame than the emission.
        /// </summary>
        public static UniTask WaitForObservable<T>(this IObservable<T> observable, Component owner, CancellationToken cancellationToken) {
            var fired = false;
            
            observable.First().Subscribe(_ => {
                fired = true;
            }).AddTo(owner);

            return WaitUntil(() => fired, cancellationToken);
        }

        /// <summary>
        /// Loads asynchronously the underyling data of a type T from an AssetReference and returns the data.
        /// Note, contrary to LoadAssetAsync the asset is free when this method ends.
        /// </summary>
        /// <returns>The asynchronous memory address load task.</returns>
        /// <param name="assetReference">The AssetReference to load.</param>
        /// <param name="token">The token to cancel the request.</param>
        public static async UniTask<T> LoadAsync<T>(this AssetReference assetReference, CancellationToken token) {
            // The reference is released in finally, whether the load succeeds, fails or is
            // cancelled. The result is read before release.
            try {
                var assetRequest = assetReference.LoadAssetAsync<T>();
                await assetRequest.ToUniTask(cancellationToken: token);

                return assetRequest.Result;
            } catch (Exception e) {
                throw new AssetLoadingException("Failed to load addresable asset!", e);
            } finally {
                assetReference.ReleaseAsset();
            }
        }
    }
}
