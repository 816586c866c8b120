/*
 * Declares a chat game in which chat users, identified by name string, act for a
 * TwitchFactionModel. Actors can be checked, given effects, killed and listed, and four Subjects
 * report actors added or removed and effects applied or removed. Whether the game is active is
 * held in a ReactiveProperty<bool>.
 */
using Rendania.Model;
using Rendania.Model.Twitch;
using UniRx;

namespace Rendania.Services.Twitch {

public interface ITwitchChatGameService : IGameService {

  Subject<ChatGameActorState> OnActorAdded { get; }
  Subject<ChatGameActorState> OnActorRemoved { get; }
  Subject<ChatGameActorState> OnEffectApplied { get; }
  Subject<ChatGameActorState> OnEffectRemoved { get; }

  ReactiveProperty<bool> IsChatGameActive { get; }

  bool IsActorOf(string user, TwitchFactionModel model);
  void ApplyEffect(string user, TwitchFactionModel faction, EffectModel effect);
  bool CanActorUse(string user, TwitchFactionModel faction, EffectModel effectModel);
  void KillActor(string user, TwitchFactionModel faction);
  ChatGameActorState GetActorFor(string user);
  ChatGameActorState[] GetActorsFor(TwitchFactionModel faction);

}

}
