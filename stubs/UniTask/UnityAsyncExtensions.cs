// Stand-in for Cysharp's UnityAsyncExtensions: an AsyncOperation (and a ResourceRequest with its asset) as a UniTask,
// done when the operation completes; await on an AsyncOperation.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Completes from the operation's completed event, or at once if it is already done. Progress
    /// is reported only once, as 1, and timing is ignored, unlike UniTask, which polls each frame
    /// at that timing.
    /// </summary>
    public static class UnityAsyncExtensions
    {
        public static UniTask ToUniTask(this AsyncOperation asyncOperation, IProgress<float> progress = null,
            PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
            => new UniTask(Completion(asyncOperation, progress, cancellationToken, () => true));

        public static UniTask<UnityEngine.Object> ToUniTask(this ResourceRequest asyncOperation, IProgress<float> progress = null,
            PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
            => new UniTask<UnityEngine.Object>(Completion(asyncOperation, progress, cancellationToken, () => asyncOperation.asset));

        static Task<T> Completion<T>(AsyncOperation asyncOperation, IProgress<float> progress, CancellationToken cancellationToken, Func<T> result)
        {
            if (asyncOperation == null)
                throw new ArgumentNullException(nameof(asyncOperation));
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled<T>(cancellationToken);
            if (asyncOperation.isDone)
            {
                progress?.Report(1f);
                return Task.FromResult(result());
            }
            var source = new TaskCompletionSource<T>();
            var registration = cancellationToken.Register(() => source.TrySetCanceled(cancellationToken));
            asyncOperation.completed += _ =>
            {
                registration.Dispose();
                progress?.Report(1f);
                source.TrySetResult(result());
            };
            return source.Task;
        }
    }
}
