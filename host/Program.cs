using System;
using Rendania.Model.Configs;
using UnityEngine;
using VotingBucket;

namespace Rendania.Host
{
    /// The start: plays Unity's part for the game (see GameHost), with the voting bucket's stand-in serving beside it, and reads
    /// the player's lines from standard input.
    public static class Program
    {
        public static int Main(string[] args)
        {
            using var bucket = new BucketServer(Resources.Load<VotingConfig>("Configs/VotingConfig").bucketUrl);
            var host = new GameHost(Console.Out);
            host.Boot();
            host.Run(Console.In, interactive: !Console.IsInputRedirected);
            return 0;
        }
    }
}
