/*
 * A Unity asset that holds settings for the Twitch integration: chat connection and timing, chat
 * game cooldowns, localized chat and poll texts, OAuth setup and poll limits. The helper methods
 * pick either the local mock server or the Twitch endpoints and scopes, based on UseLocalServer,
 * and build the page HTML shown after authorization.
 */
using Rendania.Model.Twitch;
using Rendania.Services.Twitch;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Twitch")]
    public class TwitchConfig : SO
    {
        public bool isActive = true;
        public bool blockWritingToChat = false;

        [Header("DEV")]
        [SerializeField]
        private bool useLocalServer = true;

        /// <summary>
        /// The serialized flag only matters when the inherited IsDebugMode is true, so when
        /// IsDebugMode is false every URL and scope getter returns the Twitch values.
        /// </summary>
        public bool UseLocalServer => IsDebugMode && useLocalServer;
        public bool autoLogin = true;

        public LogLevel logLevel = LogLevel.Info;

        [Header("API")]
        public string twitchAPIUrl = "https://api.twitch.tv/helix/";

        public string localAPIUrl = "http://localhost:8080/mock/";
        public string localServerUrl = "http://localhost:8080/";

        [Header("CHAT API")]
        public string       chatUrl                 = "irc.twitch.tv";
        public int          chatPort                = 6697;
        public int          maxChattersPerPage      = 1000;
        public int          secondsToTimeoutChat    = 60;
        /// <summary>
        /// Intervals in this section are in milliseconds: 1000 * 120 gives 120000 ms.
        /// </summary>
        public long         chattersUpdateIntervalMs = 1000 * 120; // 2min
        /// <summary>
        /// 1000 * 60 * 8 gives 480000 ms.
        /// </summary>
        public long         chattersInitialKickDelay = 1000 * 60 * 8; // 8min

        [Header("CHAT GAME")]
        public int          actorsPerTeam           = 2;
        public long         helpResponseCooldownMs  = 1000 * 10;    // 10s
        public long         timeToKickInactiveMs    = 1000 * 60;    // 1min

        /// <summary>
        /// Each Default value lies inside its Min and Max pair, for example 60 within 5..600 and 20
        /// within 5..120.
        /// </summary>
        public int ChatActorCooldownOnDeathDefault = 60;
        public int ChatActorCooldownOnDeathMin     = 5;
        public int ChatActorCooldownOnDeathMax     = 600;
        public int ChatActionCooldownDefault       = 20;
        public int ChatActionCooldownMin           = 5;
        public int ChatActionCooldownMax           = 120;

        [Header("CLIENT")]
        public string clientId;

        public string clientSecret;

        [Header("CHAT COMMANDS")]
        public LocaText helpCommand;

        public LocaText leaveFactionCommand;

        [Header("CHAT TEXTS")]
        public LocaText initialMessage;
        public LocaText actorDisconnectedLabel;
        public LocaText actorInactiveLabel;
        public LocaText chatHelpResponse;
        public LocaText chatHelpResponseOnlyForest;
        public LocaText chatHelpResponseOnlyTown;
        

        [Header("CHAT FACTIONS")]
        public TwitchFactionModel townFaction;
        public TwitchFactionModel forestFaction;
        public LocaText           authWebsiteHeader;
        public LocaText           authWebsiteDesc;

        [Header("POLLS")]
        public LocaText rewardsPickPollTitle;
        public LocaText blueprintsPickPollTitle;
        public LocaText ordersPickPollTitle;
        public LocaText newcomersPickPollTitle;
        public LocaText caravanPickPollTitle;
        public LocaText newcomersPickPollOption;
        public LocaText caravanPickPollOption;

        [Header("AUTH")]
        public string twitchAuthUrl = "https://id.twitch.tv/oauth2/authorize";

        public string localAuthUrl = "http://localhost:8080/auth/authorize";
        public string authRedirectURL = "http://localhost:44446/";
        /// <summary>
        /// GetScopes returns this array or localServerScopes depending on UseLocalServer, and both
        /// currently list the same two scopes.
        /// </summary>
        public string[] scopes = new string[]
        {
            "channel:manage:polls",
            "channel:read:polls",
        };

        public string[] localServerScopes = new string[]
        {
            "channel:manage:polls",
            "channel:read:polls",
        };

        [Header("POLLS CUSTOMIZATION")]
        public int minPollDuration = 15; //secs

        public int maxPollDuration = 120; //secs
        public int minChannelPointsPerVote = 1;
        public int maxChannelPointsPerVote = 5000;

        /// <summary>
        /// Both LocaText fields must be assigned in the asset, or reading .Text fails; their text
        /// goes into the markup as it is.
        /// </summary>
        public string GetSuccessHTML()
            => $"<html><body><b>{authWebsiteHeader.Text}</b><br>{authWebsiteDesc.Text}</body></html>";

        public string GetAPIUrl(string endpoint) => GetBaseAPIUrl() + endpoint;

        public string GetAuthUrl() => UseLocalServer ? localAuthUrl : twitchAuthUrl;

        private string GetBaseAPIUrl() => UseLocalServer ? localAPIUrl : twitchAPIUrl;

        public string[] GetScopes() => UseLocalServer ? localServerScopes : scopes;

        /// <summary>
        /// This depends on the LogLevel declaration order: Info and any value declared after it
        /// pass.
        /// </summary>
        public bool ShouldLogInfo() => logLevel >= LogLevel.Info;
        /// <summary>
        /// Debug output needs exactly LogLevel.All, not just a level at or above some threshold.
        /// </summary>
        public bool ShouldLogDebug() => logLevel == LogLevel.All;
    }
}
