/*
 * Maps the JSON shapes of Twitch users, chatters and a local mock server's clients field by field
 * through JsonProperty names.
 */
using Newtonsoft.Json;

namespace Rendania.Services.Twitch.Networking
{
    public class TwitchUser
    {
        [JsonProperty("id")]
        public string id;

        [JsonProperty("login")]
        public string login;

        [JsonProperty("display_name")]
        public string displayName;

        [JsonProperty("broadcaster_type")]
        public string broadcasterType;

        // Polls are open to partner and affiliate channels only.
        public bool IsPartner() => broadcasterType == "partner" || broadcasterType == "affiliate";
    }

    /// <summary>
    /// The chatter list names its fields user_id, user_login and user_name, which map here to id,
    /// login and name.
    /// </summary>
    public class TwitchChatter
    {
        [JsonProperty("user_id")]
        public string id;

        [JsonProperty("user_login")]
        public string login;

        [JsonProperty("user_name")]
        public string name;
    }

    // A client registered on the local mock server (twitch-cli's "units/clients").
    public class LocalClientData
    {
        /// <summary>
        /// The mock server uses capitalized keys.
        /// </summary>
        [JsonProperty("ID")]
        public string id;

        [JsonProperty("Secret")]
        public string secret;

        [JsonProperty("Name")]
        public string name;
    }
}
