/*
 * Turns a chat message that matches a faction's join command into a join, when the chat game
 * allows it for that user.
 */
using System.Linq;
using Rendania.Model.Twitch;

namespace Rendania.Services.Twitch
{
  // A chatter's faction command: joins that faction's team in the chat game.
  public class JoinFactionChatProcessor : ChatProcessor
  {
    readonly TwitchChatGameService game;

    public JoinFactionChatProcessor(TwitchChatGameService game)
    {
      this.game = game;
    }

    public override bool CanProcess(StreamMSG msg) => GetFaction(msg) != null;

    protected override bool IsValidForUser(StreamMSG msg) => game.CanJoin(msg.user, GetFaction(msg));

    protected override void OnExecute(StreamMSG msg) => game.Join(msg.user, GetFaction(msg));

    /// <summary>
    /// Finds the first faction whose join command matches; it is looked up again for the check and
    /// again for the join.
    /// </summary>
    TwitchFactionModel GetFaction(StreamMSG msg) => GetFactions().FirstOrDefault(f => IsMatch(msg, f.joinCommand));
  }
}
