/*
 * Keeps one Poll record per pick, keyed by the pick's type and id, and drives it through its
 * phases inside StartPoolFor: Creating while the Helix request is out, InProgress for the chosen
 * duration, ObtainingResults while waiting for Twitch to close it, then Done with the winning
 * index. The UI reads that record through CanPick, GetPhaseFor and GetPollProgressFor. A failure
 * anywhere in the run drops the record so the pick is free again, and logging out drops them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using UniRx;

namespace Rendania.Services.Twitch {

// Lets the stream's chat vote on a pick (cornerstones, blueprints, orders, newcomers, caravans). While a poll runs
// no option can be picked; when it is done only the option with the most votes can.
public class TwitchPollService : Service, ITwitchPollService {

  /// <summary>
  /// Changed in place by StartPoolFor while the queries read it, so each query sees the current
  /// phase.
  /// </summary>
  private class Poll {
    public TwitchPollPhase phase;
    public string id;
    public long startTime;
    public long durationMs;
    /// <summary>
    /// Stays -1 until the results are in.
    /// </summary>
    public int winner = -1;
  }

  private readonly Dictionary<(PickStateType, int), Poll> polls = new();

  private TwitchConfig Config => Settings.twitchConfig;

  protected override IService[] GetDependencies() => new IService[] {
    TwitchService,
    TwitchPrefsService,
    TimeService
  };

  protected override UniTask OnLoading() {
    TwitchService.IsLoggedIn
      .Where(isLoggedIn => !isLoggedIn)
      .Subscribe(_ => polls.Clear())
      .AddTo(destroyDisposables);
    return base.OnLoading();
  }

  public bool IsPollSystemActive() => TwitchService.CanUsePolls();

  public bool CanStartPollFor(IPickState pick) => IsPollSystemActive() && !HavePollFor(pick);

  public bool HavePollFor(IPickState pick) => polls.ContainsKey(KeyOf(pick));

  public bool CanPick(IPickState pick, int index) {
    if (!polls.TryGetValue(KeyOf(pick), out var poll))
      return true;

    // With a poll on the pick nothing is pickable until Done; then only the winning index, or any
    // index if winner stayed below zero.
    return poll.phase == TwitchPollPhase.Done && (poll.winner < 0 || poll.winner == index);
  }

  public float GetPollProgressFor(IPickState pick) {
    if (!polls.TryGetValue(KeyOf(pick), out var poll) || poll.phase == TwitchPollPhase.Creating)
      return 0f;
    if (poll.phase != TwitchPollPhase.InProgress)
      return 1f;

    // Elapsed time over duration, clamped: started at 10000, now 40000, duration 60000 gives 0.5.
    // Creating reports 0, phases after InProgress report 1.
    return Math.Clamp((TimeService.Time - poll.startTime) / (float)poll.durationMs, 0f, 1f);
  }

  public TwitchPollPhase GetPhaseFor(IPickState pick)
    => polls.TryGetValue(KeyOf(pick), out var poll) ? poll.phase : TwitchPollPhase.None;

  public async UniTask StartPoolFor(IPickState pick, string[] options) {
    var poll = new Poll { phase = TwitchPollPhase.Creating };
    // Registered before the first await, so HavePollFor is already true and CanStartPollFor
    // refuses a second poll while this one is being created.
    polls[KeyOf(pick)] = poll;

    try {
      var duration = TwitchPrefsService.PollsSecDuration.Value;
      var data = await TwitchService.CreatePoll(GetTitleFor(pick).Text, options, duration);
      poll.id = data.id;
      poll.startTime = TimeService.Time;
      poll.durationMs = duration * 1000L;
      poll.phase = TwitchPollPhase.InProgress;

      // DestroyToken cancels this wait if the service is destroyed; the resulting exception goes
      // through the catch below.
      await UniTask.Delay(TimeSpan.FromSeconds(duration), true, PlayerLoopTiming.Update, DestroyToken);

      poll.phase = TwitchPollPhase.ObtainingResults;
      poll.winner = await ObtainWinner(poll.id);
      poll.phase = TwitchPollPhase.Done;
    } catch (Exception) {
      // Removing the record frees the pick for a manual choice or a new poll; the exception still
      // reaches the caller.
      polls.Remove(KeyOf(pick));
      throw;
    }
  }

  // Twitch closes the poll a moment after its time is up; the result stands once the status is final.
  private async UniTask<int> ObtainWinner(string id) {
    var data = await TwitchService.GetPollStatus(id);
    while (!data.IsFinished()) {
      await UniTask.Delay(TimeSpan.FromSeconds(1), true, PlayerLoopTiming.Update, DestroyToken);
      data = await TwitchService.GetPollStatus(id);
    }

    // Ties go to the first choice with the top count, since FindIndex returns the lowest matching
    // index: votes 4, 7, 7 give index 1.
    var mostVotes = data.choices.Max(c => c.votes);
    return Array.FindIndex(data.choices, c => c.votes == mostVotes);
  }

  private LocaText GetTitleFor(IPickState pick) {
    switch (pick.Type) {
      case PickStateType.Effect: return Config.rewardsPickPollTitle;
      case PickStateType.Building: return Config.blueprintsPickPollTitle;
      case PickStateType.Order: return Config.ordersPickPollTitle;
      case PickStateType.Newcomers: return Config.newcomersPickPollTitle;
      case PickStateType.Caravan: return Config.caravanPickPollTitle;
      default: throw new ArgumentOutOfRangeException(nameof(pick), pick.Type, null);
    }
  }

  private static (PickStateType, int) KeyOf(IPickState pick) => (pick.Type, pick.Id);

}

}
