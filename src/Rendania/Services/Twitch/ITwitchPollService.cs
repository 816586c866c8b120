/*
 * Declares polls tied to an IPickState: an asynchronous start with string options, availability
 * checks, whether an option index can be picked, progress as a float, and the current
 * TwitchPollPhase.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Twitch;

namespace Rendania.Services.Twitch {
public interface ITwitchPollService : IService {

  bool IsPollSystemActive();
  UniTask StartPoolFor(IPickState pick, string[] options);
  bool CanStartPollFor(IPickState pick);
  bool HavePollFor(IPickState pick);
  bool CanPick(IPickState pick, int index);
  float GetPollProgressFor(IPickState pick);
  TwitchPollPhase GetPhaseFor(IPickState pick);

}
}
