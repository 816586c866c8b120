/*
 * Console commands that create a three-option Twitch poll and return it as JSON, request a poll
 * status, and fake chat messages.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Twitch;
using Rendania.Services;
using Rendania.Services.Twitch;
using QFSW.QC;
using System.Threading.Tasks;
using UniRx;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class TwitchRuntimeTools : Serviceable
	{
		[Command("twitch.create-poll", "Creates a Twitch poll with three options and returns its data as JSON.")]
		public static async Task<string> CreatePoll(string title, string o1, string o2, string o3, int secDuration)
		{
			// Awaits the service and returns the serialized poll data, so the console shows it
			// once the call completes.
			TwitchPollData data = await TwitchService.CreatePoll(title, new[] { o1, o2, o3 }, secDuration);
			var json = JSON.ToJson(data);
			return json;
		}

		[Command("twitch.poll-status", "Requests the status of the Twitch poll with the given id.")]
		public static void GetPollStatus(string id)
		{
			// The result of the status request is not used here.
			TwitchService.GetPollStatus(id);
		}

		[Command("twitch.chat", "Sends a chat message from the given user as if it came from Twitch chat.")]
		public static void WriteToChat(string user, string msg)
		{
			// Pushes the message into the chat stream with the IRC PRIVMSG command, so subscribers
			// handle it like incoming chat.
			TwitchService.OnChatMSG.OnNext(new StreamMSG("PRIVMSG", user, msg));
		}
	}
}
