using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    public class TwitchGetRequest<T> : TwitchRequest
    {
        public readonly UniTaskCompletionSource<T> task;

        public TwitchGetRequest(string url, CancellationToken token) : base(url, token)
        {
            this.task = new UniTaskCompletionSource<T>();
        }

        protected override async UniTask ExecuteSend()
        {
            Log.Info($"[TW] (R{retries}) GET: {url}");

            var uwr = UnityWebRequest.Get(url);
            try
            {
                ApplyHeaders(uwr);
                task.TrySetResult(JSON.FromJson<T>(await SendAndRead(uwr, "GET")));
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
