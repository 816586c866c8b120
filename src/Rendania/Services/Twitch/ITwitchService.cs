/*
 * Declares the Twitch session. Login state and the error task are held as ReactiveProperty values,
 * and the token and broadcaster are exposed. Chat messages arrive through a Subject, and chat
 * status can be read. Login, token validation, poll creation and status, and chatter listing are
 * asynchronous UniTask calls.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model.Twitch;
using Rendania.Services.Twitch.Networking;
using UniRx;
using QFSW.QC;

namespace Rendania.Services.Twitch {
public interface ITwitchService : IService {

  /// <summary>
  /// The only member with a setter, holding a long.
  /// </summary>
  long LastHelpResponse { get; set; }

  Subject<StreamMSG> OnChatMSG { get; }

  ReactiveProperty<bool> IsLoggedIn { get; }
  ReactiveProperty<TwitchErrorTask> ErrorTask { get; }

  TwitchAuthToken Token { get; }
  TwitchUser Broadcaster { get; }

  bool IsActive();
  bool CanUsePolls();
  void LogOut();
  void WriteToChat(string msg);
  float GetTimeToNextChatReonnect();
  
  ChatConnectionStatus GetChatStatus();

  UniTask LogIn();
  UniTask ValidateToken();

  /// <summary>
  /// Poll creation and status both return TwitchPollData asynchronously; status is fetched by a
  /// string id.
  /// </summary>
  UniTask<TwitchPollData> CreatePoll(string title, string[] options, int secDuration);
  UniTask<TwitchPollData> GetPollStatus(string id);
  UniTask<List<TwitchChatter>> GetAllChatters();

}
}
