/*
 * Sends a GET to the url and reads the answer as a T.
 */
using System.Threading;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    public class TwitchGetRequest<T> : TwitchRequest<T>
    {
        public TwitchGetRequest(string url, CancellationToken token) : base(url, token)
        {
        }

        protected override string Method => "GET";

        /// <summary>
        /// UnityWebRequest.Get comes with its own buffer for the answer's text.
        /// </summary>
        protected override UnityWebRequest CreateWebRequest() => UnityWebRequest.Get(url);
    }
}
