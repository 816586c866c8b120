// Stand-in for Cysharp's UniTaskScheduler: where the failures of forgotten UniTasks go (the event's handlers on the main
// thread, or else the log at UnobservedExceptionWriteLogType). Cancellations are not failures.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Hands a forgotten task's failure, which is its sole inner exception or else the whole
    /// AggregateException, to the event's handlers on the main thread, or else to the log.
    /// Cancellations are always dropped, since this stub lacks UniTask's
    /// PropagateOperationCanceledException switch.
    /// </summary>
    public static class UniTaskScheduler
    {
        public static event Action<Exception> UnobservedTaskException;

        public static LogType UnobservedExceptionWriteLogType = LogType.Exception;

        internal static void PublishUnobservedTaskException(Exception exception)
        {
            if (exception == null || exception is OperationCanceledException)
                return;
            if (UnobservedTaskException != null)
            {
                if (FrameLoop.IsMainThread)
                    UnobservedTaskException.Invoke(exception);
                else
                    FrameLoop.Post(() => UnobservedTaskException?.Invoke(exception));
                return;
            }
            var message = "UnobservedTaskException: " + exception;
            switch (UnobservedExceptionWriteLogType)
            {
                case LogType.Error:
                    Debug.LogError(message);
                    break;
                case LogType.Assert:
                    Debug.Assert(false, message);
                    break;
                case LogType.Warning:
                    Debug.LogWarning(message);
                    break;
                case LogType.Log:
                    Debug.Log(message);
                    break;
                case LogType.Exception:
                    Debug.LogException(exception);
                    break;
            }
        }

        // Forget: the task's failure, now or when it ends, is published.
        internal static void Observe(Task task)
        {
            if (task == null)
                return;
            if (task.IsCompleted)
                Publish(task);
            else
                task.ContinueWith(Publish, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        static void Publish(Task task)
        {
            if (task.IsFaulted)
                PublishUnobservedTaskException(task.Exception.InnerExceptions.Count == 1 ? task.Exception.InnerException : task.Exception);
        }
    }
}
