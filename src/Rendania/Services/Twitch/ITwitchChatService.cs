/*
 * Declares one boolean query for whether the chat is active.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using QFSW.QC;

namespace Rendania.Services.Twitch {
public interface ITwitchChatService : IService {

  bool IsChatActive();

}

}
