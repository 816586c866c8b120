// Stand-in for Cysharp's AddressablesAsyncExtensions: an Addressables load handle as a UniTask of its result (its
// failure as the task's exception), done when the handle completes.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Completes the task from the handle's Completed event, reports progress only once, as 1, and
    /// ignores timing, unlike UniTask, which polls each frame at that timing.
    /// </summary>
    public static class AddressablesAsyncExtensions
    {
        public static UniTask<T> ToUniTask<T>(this AsyncOperationHandle<T> handle, IProgress<float> progress = null,
            PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
                return new UniTask<T>(Task.FromCanceled<T>(cancellationToken));
            if (!handle.IsValid())
                throw new Exception("Attempting to use an invalid operation handle");
            var source = new TaskCompletionSource<T>();
            var registration = cancellationToken.Register(() => source.TrySetCanceled(cancellationToken));
            handle.Completed += done =>
            {
                registration.Dispose();
                progress?.Report(1f);
                if (done.Status == AsyncOperationStatus.Failed)
                    source.TrySetException(done.OperationException ?? new Exception("Addressables operation failed"));
                else
                    source.TrySetResult(done.Result);
            };
            return new UniTask<T>(source.Task);
        }
    }
}
