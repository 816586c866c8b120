/*
 * Keeps the logins on each faction's team, filled by RegisterTo and read by the chat game through
 * GetTeamFor, IsInTeam and IsInAnyTeam. Logging out empties every team, and a repeating timer runs
 * UpdateChatters to prune the teams against the chat's current chatters list.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Model.Twitch;
using UniRx;

namespace Rendania.Services.Twitch {

// The chat game's teams: which chatter plays for which faction. Chatters who have left the chat are dropped from
// their team at every chatters update, once the first minutes of the stream have passed.
public class TwitchChattersService : Service, ITwitchChattersService {

  /// <summary>
  /// Keyed by faction name; a team list is created empty the first time a faction is asked for, so
  /// even IsInTeam adds an entry.
  /// </summary>
  private readonly Dictionary<string, List<string>> teams = new();

  private TwitchConfig Config => Settings.twitchConfig;

  private long loggedInTime;
  private bool isUpdating;

  protected override IService[] GetDependencies() => new IService[] {
    TwitchService,
    TimeService,
    RXService
  };

  protected override UniTask OnLoading() {
    TwitchService.IsLoggedIn
      .Subscribe(OnLoginChanged)
      .AddTo(destroyDisposables);
    // The config interval is in milliseconds and Interval takes seconds: 30000 becomes 30.
    RXService.Interval(Config.chattersUpdateIntervalMs / 1000f, true)
      .Subscribe(_ => UpdateChatters().Forget())
      .AddTo(destroyDisposables);
    return base.OnLoading();
  }

  private void OnLoginChanged(bool isLoggedIn) {
    // Set on both login and logout; UpdateChatters measures its grace period from this moment.
    loggedInTime = TimeService.Time;
    if (!isLoggedIn)
      teams.Clear();
  }

  public List<string> GetTeamFor(TwitchFactionModel faction) {
    if (!teams.TryGetValue(faction.Name, out var team)) {
      team = new List<string>();
      teams[faction.Name] = team;
    }

    return team;
  }

  public void RegisterTo(string user, TwitchFactionModel faction) {
    // Removing first keeps a user in at most one team, so registering for another faction moves
    // them.
    Unregister(user);
    GetTeamFor(faction).Add(user);
  }

  public void Unregister(string user) {
    foreach (var team in teams.Values)
      team.Remove(user);
  }

  public bool IsInTeam(string user, TwitchFactionModel faction) => GetTeamFor(faction).Contains(user);

  public bool IsInAnyTeam(string user) => teams.Values.Any(t => t.Contains(user));

  private async UniTaskVoid UpdateChatters() {
    // isUpdating stops a second run while an earlier tick's chatters request is still awaited;
    // with every team empty there is nothing to prune, so no request is made.
    if (isUpdating || !TwitchService.IsActive() || !teams.Values.Any(t => t.Count > 0))
      return;
    if (TimeService.Time - loggedInTime < Config.chattersInitialKickDelay)
      return;

    isUpdating = true;
    try {
      var present = new HashSet<string>((await TwitchService.GetAllChatters()).Select(c => c.login));
      foreach (var team in teams.Values)
        team.RemoveAll(user => !present.Contains(user));
    } finally {
      // Cleared in finally so one failed request does not block every later update.
      isUpdating = false;
    }
  }

}

}
