using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Twitch;
using Rendania.Services;
using Rendania.Services.Twitch;
using System.Threading.Tasks;
using UniRx;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class TwitchRuntimeTools : Serviceable
	{
		public static async Task<string> CreatePoll(string title, string o1, string o2, string o3, int secDuration)
		{
			TwitchPollData data = await TwitchService.CreatePoll(title, new[] { o1, o2, o3 }, secDuration);
			var json = JSON.ToJson(data);
			return json;
		}

		public static void GetPollStatus(string id)
		{
			TwitchService.GetPollStatus(id);
		}

		public static void WriteToChat(string user, string msg)
		{
			TwitchService.OnChatMSG.OnNext(new StreamMSG("PRIVMSG", user, msg));
		}
	}
}
