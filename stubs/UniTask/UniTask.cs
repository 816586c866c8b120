// Stand-in for Cysharp's UniTask (Cysharp.Threading.Tasks), on the engine stand-in's frame loop: UniTask, UniTask<T>
// and UniTaskVoid wrap System.Threading.Tasks tasks; an await that has to wait continues on the main thread
// (the frame loop's SynchronizationContext), one on a finished task continues at once.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// UniTask and UniTask&lt;T&gt; hold a Task, and their awaiters defer to it, so a default value
    /// counts as finished and gives default for T. The method builders wrap AsyncTaskMethodBuilder.
    /// UniTask itself resumes where its source completes, without capturing a context, and allows
    /// one await per task. These stubs resume through the Task's awaiter on the current
    /// SynchronizationContext and can be awaited any number of times.
    /// </summary>
    public enum PlayerLoopTiming
    {
        Initialization = 0,
        LastInitialization = 1,
        EarlyUpdate = 2,
        LastEarlyUpdate = 3,
        FixedUpdate = 4,
        LastFixedUpdate = 5,
        PreUpdate = 6,
        LastPreUpdate = 7,
        Update = 8,
        LastUpdate = 9,
        PreLateUpdate = 10,
        LastPreLateUpdate = 11,
        PostLateUpdate = 12,
        LastPostLateUpdate = 13,
        TimeUpdate = 14,
        LastTimeUpdate = 15
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        readonly Task task;

        internal UniTask(Task task) => this.task = task;

        public Awaiter GetAwaiter() => new Awaiter(task);

        // Runs on without being awaited; a failure goes to UniTaskScheduler (a cancellation is ignored).
        public void Forget() => UniTaskScheduler.Observe(task);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Task task;

            internal Awaiter(Task task) => this.task = task;

            public bool IsCompleted => task == null || task.IsCompleted;

            public void GetResult()
            {
                if (task != null)
                    task.GetAwaiter().GetResult();
            }

            public void OnCompleted(Action continuation) => AsTask().GetAwaiter().OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => AsTask().GetAwaiter().UnsafeOnCompleted(continuation);

            Task AsTask() => task ?? Task.CompletedTask;
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Task<T> task;

        internal UniTask(Task<T> task) => this.task = task;

        public Awaiter GetAwaiter() => new Awaiter(task);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Task<T> task;

            internal Awaiter(Task<T> task) => this.task = task;

            public bool IsCompleted => task == null || task.IsCompleted;

            public T GetResult() => task == null ? default : task.GetAwaiter().GetResult();

            public void OnCompleted(Action continuation) => AsTask().GetAwaiter().OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => AsTask().GetAwaiter().UnsafeOnCompleted(continuation);

            Task AsTask() => task ?? Task.CompletedTask;
        }
    }

    // The return type of a fire-and-forget async method: a failure goes to UniTaskScheduler as it happens.
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget() { }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };

        public UniTask Task => new UniTask(builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);

        public void SetResult() => builder.SetResult();

        public void SetException(Exception exception) => builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        AsyncTaskMethodBuilder<T> builder;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { builder = AsyncTaskMethodBuilder<T>.Create() };

        public UniTask<T> Task => new UniTask<T>(builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);

        public void SetResult(T result) => builder.SetResult(result);

        public void SetException(Exception exception) => builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    // As in UniTask, an async UniTaskVoid method reports its failure itself (nobody can await it).
    public struct AsyncUniTaskVoidMethodBuilder
    {
        AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskVoidMethodBuilder Create() => new AsyncUniTaskVoidMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);

        public void SetResult() => builder.SetResult();

        public void SetException(Exception exception)
        {
            builder.SetResult();
            UniTaskScheduler.PublishUnobservedTaskException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
