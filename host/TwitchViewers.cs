using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QFSW.QC;
using Rendania.Services.Twitch;
using TwitchMock;
using UnityEngine;

namespace Rendania.Host
{
    /// The viewers of the stream, for the Twitch stand-in (stubs/TwitchMock): a user of its data joins the chat of the
    /// streamer signed in to the game and writes in it; the game reads the line, and the chat's answers are printed.
    public static class TwitchViewers
    {
        const int ChatMilliseconds = 100;
        const int Frames = 30;

        static readonly Dictionary<string, TwitchViewer> joined = new Dictionary<string, TwitchViewer>();

        [Command("twitch.viewer-says", "A viewer (a user of the Twitch stand-in) writes the text in the chat of the streamer signed in to the game; prints the chat's answers.")]
        static string Say(string viewer, string text)
        {
            var streamer = MB.TwitchService.Broadcaster;
            if (streamer == null)
                return "No streamer is signed in to Twitch.";
            // the game's chat connection (its TLS handshake) comes up first: a line reaches only those who have joined
            for (var i = 0; i < Frames && MB.TwitchService.GetChatStatus() == ChatConnectionStatus.Connecting; i++)
            {
                Thread.Sleep(ChatMilliseconds);
                FrameLoop.RunFrames(1);
            }
            if (!joined.TryGetValue(viewer, out var client))
            {
                var config = MB.Settings.twitchConfig;
                joined[viewer] = client = new TwitchViewer(config.localServerUrl, config.localAuthUrl, config.chatUrl, config.chatPort, viewer, streamer.login);
            }
            client.Say(text);
            // the game's chat connection reads the line, the game runs a moment, and its answer reaches the viewer
            Thread.Sleep(ChatMilliseconds);
            FrameLoop.RunFrames(Frames);
            Thread.Sleep(ChatMilliseconds);
            return string.Join("\n", new[] { $"{viewer}: {text}" }.Concat(client.Heard()));
        }
    }
}
