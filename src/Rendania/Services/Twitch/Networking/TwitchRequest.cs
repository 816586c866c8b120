/*
 * Wraps one Twitch web call that can be sent again. Send counts the attempt and runs the
 * subclass's ExecuteSend. ExecuteSend builds a fresh UnityWebRequest, adds the headers, sends it,
 * reads the body and parses it as JSON into the request's completion source. Failures are thrown
 * out of Send, and a caller can retry while CanRetry holds or fail the task through
 * TrySetException.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    public abstract class TwitchRequest : Serviceable
    {
        private const int MaxRetries = 3;

        public readonly string url;
        public readonly CancellationToken token;
        public int retries;
        public string error;

        protected TwitchRequest(string url, CancellationToken token)
        {
            this.url = url;
            this.token = token;
        }

        public async UniTask Send()
        {
            // Counted before sending, so the first attempt logs as R1, and CanRetry allows three
            // sends until ResetRetries.
            retries++;
            await ExecuteSend();
        }

        protected abstract UniTask ExecuteSend();

        public abstract void TrySetException(Exception e);

        public bool CanRetry() => retries < MaxRetries;

        public void ResetRetries() => retries = 0;

        // Helix wants the app's client id and the user's token with every call.
        protected void ApplyHeaders(UnityWebRequest uwr)
        {
            uwr.SetRequestHeader("Content-Type", "application/json");

            var authToken = TwitchService.Token;
            // Without a token, only the content type is set and the call goes out without the
            // client id and authorization.
            if (authToken == null)
                return;

            uwr.SetRequestHeader("Client-Id", authToken.clientId);
            uwr.SetRequestHeader("Authorization", "Bearer " + authToken.token);
        }

        // The body of every answer is read the same way.
        protected async UniTask<string> SendAndRead(UnityWebRequest uwr, string method)
        {
            try
            {
                // Errors while sending, including cancellation through the token, are logged with
                // the attempt number and rethrown unchanged.
                await uwr.SendWebRequest().ToUniTask(cancellationToken: token);
            }
            catch (Exception e)
            {
                Log.Error($"[TW] (R{retries}) {method}: {url} failed: {e.Message}");
                throw;
            }
            // A request that completes without success, such as an HTTP error, throws with the
            // response code instead.
            if (uwr.result != UnityWebRequest.Result.Success)
                throw new Exception($"[TW] ({uwr.responseCode}) {uwr.error}");

            var text = uwr.downloadHandler.text;
            if (DebugModes.DeepLogs)
                Log.Info($"[TW] {url} response: {text}");
            return text;
        }
    }

    // A request whose answer is read as a T into its task.
    public abstract class TwitchRequest<T> : TwitchRequest
    {
        public readonly UniTaskCompletionSource<T> task;

        protected TwitchRequest(string url, CancellationToken token) : base(url, token)
        {
            this.task = new UniTaskCompletionSource<T>();
        }

        protected abstract string Method { get; }

        protected abstract UnityWebRequest CreateWebRequest();

        protected override async UniTask ExecuteSend()
        {
            Log.Info($"[TW] (R{retries}) {Method}: {url}");

            // A new request is built for each attempt and disposed in finally, whether parsing
            // succeeds or throws.
            var uwr = CreateWebRequest();
            try
            {
                ApplyHeaders(uwr);
                // TrySetResult leaves an already completed task unchanged; a send or parse failure
                // leaves the task pending, to be ended by TrySetException.
                task.TrySetResult(JSON.FromJson<T>(await SendAndRead(uwr, Method)));
            } finally {
                uwr.Dispose();
            }
        }

        public override void TrySetException(Exception e)
        {
            task.TrySetException(e);
        }
    }
}
