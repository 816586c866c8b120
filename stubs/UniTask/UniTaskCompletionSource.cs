// Stand-in for Cysharp's UniTaskCompletionSource and UniTaskCompletionSource<T>, on TaskCompletionSource: the awaits
// of its Task continue when it is set (at once, when it is set on the main thread).
using System;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    public class UniTaskCompletionSource
    {
        readonly TaskCompletionSource<bool> source = new TaskCompletionSource<bool>();

        public UniTask Task => new UniTask(source.Task);

        public bool TrySetResult() => source.TrySetResult(true);
    }

    public class UniTaskCompletionSource<T>
    {
        readonly TaskCompletionSource<T> source = new TaskCompletionSource<T>();

        public UniTask<T> Task => new UniTask<T>(source.Task);

        public bool TrySetResult(T result) => source.TrySetResult(result);

        public bool TrySetException(Exception exception) => source.TrySetException(exception);
    }
}
