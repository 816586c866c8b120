/*
 * Declares team membership of chat users per TwitchFactionModel: listing a team as user names,
 * registering, checking one team or any team. Unregister takes only the user, not a faction.
 */
using System.Collections.Generic;
using Rendania.Model.Twitch;

namespace Rendania.Services.Twitch {

public interface ITwitchChattersService : IService {

  List<string> GetTeamFor(TwitchFactionModel faction);
  void RegisterTo(string user, TwitchFactionModel faction);
  void Unregister(string user);
  bool IsInTeam(string user, TwitchFactionModel faction);
  bool IsInAnyTeam(string user);

}

}
