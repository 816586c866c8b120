/*
 * CanProcess accepts any message that matches an effect command of any faction, whoever sent it.
 * IsValidForUser narrows that to a sender who is an actor of a faction having that effect and whom
 * TwitchChatGameService lets use it. OnExecute then applies the effect for that same faction.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.Twitch;

namespace Rendania.Services.Twitch
{
  // An effect's command written by an actor of the chat game: applies that effect of the actor's faction.
  public class UseEffectChatProcessor : ChatProcessor
  {
    public override bool CanProcess(StreamMSG msg) => GetFactions().Any(f => GetEffect(msg, f) != null);

    protected override bool IsValidForUser(StreamMSG msg)
    {
      var faction = GetActorFaction(msg);
      return faction != null && GetEffect(msg, faction) != null
             && TwitchChatGameService.CanActorUse(msg.user, faction, GetEffect(msg, faction));
    }

    protected override void OnExecute(StreamMSG msg)
    {
      var faction = GetActorFaction(msg);
      TwitchChatGameService.ApplyEffect(msg.user, faction, GetEffect(msg, faction));
    }

    /// <summary>
    /// The first faction the sender is an actor of; null when there is none.
    /// </summary>
    TwitchFactionModel GetActorFaction(StreamMSG msg)
      => GetFactions().FirstOrDefault(f => TwitchChatGameService.IsActorOf(msg.user, f));

    EffectModel GetEffect(StreamMSG msg, TwitchFactionModel faction)
      => faction.effects.FirstOrDefault(e => IsMatch(msg, e.command))?.effect;
  }
}
