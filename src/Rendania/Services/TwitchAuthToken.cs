using System;
using Newtonsoft.Json;

namespace Rendania.Services {
public class TwitchAuthToken {

    [JsonProperty("access_token")]
    public string token;

    /// <summary>
    /// Seconds from when Twitch issued the token.
    /// </summary>
    [JsonProperty("expires_in")]
    public int secondsToExpire;

    [JsonProperty("refresh_token")]
    public string refreshToken;

    [JsonProperty("token_type")]
    public string type;

    [JsonProperty("scope")]
    public string[] scope;

    /// <summary>
    /// Not part of the Twitch response: set at login from secondsToExpire and checked by
    /// TryAutoLogin against UtcNow.
    /// </summary>
    public DateTime expireDate;

    // the app the token was issued to; sent as Client-Id with every Helix call
    [JsonProperty("client_id")]
    public string clientId;

}
}
