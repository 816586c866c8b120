using System;
using Rendania.Model.Configs;
using TwitchMock;
using UnityEngine;
using VotingBucket;

namespace Rendania.Host
{
    /// The start: plays Unity's part for the game (see GameHost), with the voting bucket's and Twitch's stand-ins serving
    /// beside it, and reads the player's lines from standard input.
    public static class Program
    {
        public static int Main(string[] args)
        {
            using var bucket = new BucketServer(Resources.Load<VotingConfig>("Configs/VotingConfig").bucketUrl);
            using var twitch = StartTwitch();
            var host = new GameHost(Console.Out);
            host.Boot();
            host.Run(Console.In, interactive: !Console.IsInputRedirected);
            return 0;
        }

        /// Twitch's stand-in at the config's local server and chat port; its polls run on the game's clock (the frame
        /// loop's: `wait` lets their time pass).
        static TwitchServer StartTwitch()
        {
            var config = Resources.Load<TwitchConfig>("Configs/TwitchConfig");
            var start = DateTime.UtcNow;
            return new TwitchServer(config.localServerUrl, config.chatPort, () => start.AddSeconds(Time.unscaledTime));
        }
    }
}
