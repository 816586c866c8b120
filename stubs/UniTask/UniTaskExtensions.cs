// Stand-in for Cysharp's UniTaskExtensions.AsUniTask: a System.Threading.Tasks task as a UniTask (its awaits continue
// on the main thread, as the frame loop's SynchronizationContext is captured).
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskExtensions
    {
        public static UniTask AsUniTask(this Task task, bool useCurrentSynchronizationContext = true) => new UniTask(task);

        public static UniTask<T> AsUniTask<T>(this Task<T> task, bool useCurrentSynchronizationContext = true) => new UniTask<T>(task);
    }
}
