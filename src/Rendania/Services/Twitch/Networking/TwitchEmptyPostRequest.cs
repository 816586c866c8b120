/*
 * Sends a POST without a body and reads the answer as a T.
 */
using System.Threading;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    // A POST whose arguments all stand in the url.
    public class TwitchEmptyPostRequest<T> : TwitchRequest<T>
    {
        public TwitchEmptyPostRequest(string url, CancellationToken token) : base(url, token)
        {
        }

        protected override string Method => "POST";

        /// <summary>
        /// There is no upload handler, so the body stays empty; the buffer keeps the answer so its
        /// text can be read.
        /// </summary>
        protected override UnityWebRequest CreateWebRequest() =>
            new UnityWebRequest(url, "POST") { downloadHandler = new DownloadHandlerBuffer() };
    }
}
