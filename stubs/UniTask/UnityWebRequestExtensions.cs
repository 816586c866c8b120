// Stand-in for Cysharp's UnityWebRequest integration: awaiting a sent request (or its ToUniTask) gives the request when it
// succeeds and throws UnityWebRequestException when it ends in a connection, protocol or data error; a cancellation
// aborts the request.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Completes from the request's completed event and faults on a connection, protocol or
    /// data-processing error, with an exception that carries the error and any buffered text.
    /// Progress is reported only once, as 1, and timing is ignored, unlike UniTask, which polls
    /// each frame. The exception lacks UniTask's ResponseCode and ResponseHeaders.
    /// </summary>
    public class UnityWebRequestException : Exception
    {
        public UnityWebRequestException(UnityWebRequest unityWebRequest)
        {
            UnityWebRequest = unityWebRequest;
            Error = unityWebRequest.error;
            if (unityWebRequest.downloadHandler is DownloadHandlerBuffer buffer)
                Text = buffer.text;
        }

        public UnityWebRequest UnityWebRequest { get; }
        public string Error { get; }
        public string Text { get; }

        public override string Message => string.IsNullOrEmpty(Text) ? Error : Error + Environment.NewLine + Text;
    }

    public static class UnityWebRequestExtensions
    {
        public static UniTask<UnityWebRequest>.Awaiter GetAwaiter(this UnityWebRequestAsyncOperation asyncOperation) => asyncOperation.ToUniTask().GetAwaiter();

        public static UniTask<UnityWebRequest> ToUniTask(this UnityWebRequestAsyncOperation asyncOperation, IProgress<float> progress = null,
            PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (asyncOperation == null)
                throw new ArgumentNullException(nameof(asyncOperation));
            if (cancellationToken.IsCancellationRequested)
                return new UniTask<UnityWebRequest>(Task.FromCanceled<UnityWebRequest>(cancellationToken));
            var source = new TaskCompletionSource<UnityWebRequest>();
            var registration = cancellationToken.Register(() =>
            {
                if (source.TrySetCanceled(cancellationToken))
                    FrameLoopPost(() => asyncOperation.webRequest.Abort());
            });
            asyncOperation.completed += _ =>
            {
                registration.Dispose();
                progress?.Report(1f);
                var request = asyncOperation.webRequest;
                if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError
                    || request.result == UnityWebRequest.Result.DataProcessingError)
                    source.TrySetException(new UnityWebRequestException(request));
                else
                    source.TrySetResult(request);
            };
            return new UniTask<UnityWebRequest>(source.Task);
        }

        static void FrameLoopPost(Action action)
        {
            if (UnityEngine.FrameLoop.IsMainThread) action();
            else UnityEngine.FrameLoop.Post(action);
        }
    }
}
