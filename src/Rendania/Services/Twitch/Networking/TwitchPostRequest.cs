/*
 * Sends a POST request whose JSON body is serialized once when the request is built. The parsed
 * JSON reply is delivered through the public completion source. ExecuteSend uses a fresh
 * UnityWebRequest for each attempt and throws on transport failure, cancellation or a non-success
 * result, which lets the requests manager retry it or park it as failed. On success the response
 * text is parsed into T. TrySetException lets the manager fail whoever awaits the task.
 */
using System;
using System.Text;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    public class TwitchPostRequest<T> : TwitchRequest
    {
        private readonly byte[] rawBody;
        public readonly UniTaskCompletionSource<T> task;

        public TwitchPostRequest(string url, object bodyObject, CancellationToken token) : base(url, token)
        {
            // The body is encoded once, so every retry uploads the same bytes.
            this.rawBody = Encoding.UTF8.GetBytes(JSON.ToJson(bodyObject));
            // One completion source lasts across all attempts. Its Try methods let only the first
            // result or exception complete it.
            this.task = new UniTaskCompletionSource<T>();
        }

        protected override async UniTask ExecuteSend()
        {
            Log.Info($"[TW] (R{retries}) POST: {url}");

            var uwr = new UnityWebRequest(url, "POST");
            try
            {
                uwr.uploadHandler = new UploadHandlerRaw(rawBody);
                uwr.downloadHandler = new DownloadHandlerBuffer();
                
                ApplyHeaders(uwr);
                try
                {
                    // With the token cancelled, this await ends in OperationCanceledException,
                    // which the manager passes straight to the request without retrying.
                    await uwr.SendWebRequest().ToUniTask(cancellationToken: token);
                }
                catch (Exception e)
                {
                    Log.Error($"[TW] (R{retries}) POST: {url} failed: {e.Message}");
                    // Rethrown after logging, so the manager still sees the original exception
                    // type.
                    throw;
                }
                // A completed request that did not succeed is still turned into an exception
                // carrying the response code, so it goes through the retry path.
                if (uwr.result != UnityWebRequest.Result.Success)
                    throw new Exception($"[TW] ({uwr.responseCode}) {uwr.error}");
            
                ParseResponse(uwr.downloadHandler.text);
            } finally {
                // Runs on every path, including cancellation and thrown errors, so each attempt's
                // web request is disposed.
                uwr?.Dispose();
            }
        }

        private void ParseResponse(string text)
        {
            if (DebugModes.DeepLogs)
                Log.Info($"[TW] {url} response: {text}");
            
            task.TrySetResult(JSON.FromJson<T>(text));
        }
        
        public override void TrySetException(Exception e)
        {
            task.TrySetException(e);
        }
    }
}
