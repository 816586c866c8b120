using Newtonsoft.Json;

namespace Rendania.Services.Twitch.Networking
{
    // Helix answers with a "data" array, and a cursor where there are more pages.
    public class TwitchResponse<T>
    {
        /// <summary>
        /// Fields are matched by name to the answer's JSON keys.
        /// </summary>
        public T[] data;

        public TwitchPagination pagination;

        public int total;
    }

    public class TwitchPagination
    {
        [JsonProperty("cursor")]
        public string cursor;
    }
}
