using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    // A POST whose arguments all stand in the url.
    public class TwitchEmptyPostRequest<T> : TwitchRequest
    {
        public readonly UniTaskCompletionSource<T> task;

        public TwitchEmptyPostRequest(string url, CancellationToken token) : base(url, token)
        {
            this.task = new UniTaskCompletionSource<T>();
        }

        protected override async UniTask ExecuteSend()
        {
            Log.Info($"[TW] (R{retries}) POST: {url}");

            var uwr = new UnityWebRequest(url, "POST");
            try
            {
                uwr.downloadHandler = new DownloadHandlerBuffer();
                ApplyHeaders(uwr);
                task.TrySetResult(JSON.FromJson<T>(await SendAndRead(uwr, "POST")));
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
