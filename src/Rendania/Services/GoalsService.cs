using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.Goals;
using UniRx;

namespace Rendania.Services {
// The meta goals: one state per goal model in the meta save; goals complete during games and are rewarded in the capital.
public class GoalsService : MetaService, IGoalsService {

  public Subject<GoalState> OnGoalCompleted { get; } = new();
  public Subject<GoalState> OnGoalRewarded { get; } = new();

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.MetaStateService
  };

  protected override UniTask OnLoading() {
    AddMissingGoals();
    return base.OnLoading();
  }

  // Goals added to the game since the save was made get their states; legacy goals are not started anymore.
  private void AddMissingGoals() {
    var states = Serviceable.MetaStateService.Goals.goals;
    foreach (var goal in Serviceable.Settings.goals) {
      // States are matched to goals by model name.
      if (goal.isLegacy || states.Any(s => s.model == goal.Name))
        continue;

      states.Add(new GoalState { model = goal.Name });
    }
  }

  public void MarkAsCompleted(GoalState state) {
    // Completing a goal twice changes nothing, so the event fires once per goal.
    if (state.completed)
      return;

    state.completed = true;
    Log.Info($"[Goals] Goal completed: {state.model}");
    OnGoalCompleted.OnNext(state);
  }

  public void RewardGoal(GoalState state, GoalModel model) {
    if (state.rewarded)
      return;

    // The flag is set before the rewards are consumed, and the meta state is saved right after
    // them.
    state.rewarded = true;
    foreach (var reward in model.rewards)
      reward.Consume();

    Serviceable.MetaStateService.SaveState();
    OnGoalRewarded.OnNext(state);
  }

  public void ResetUncompletedGoals() {
    foreach (var state in Serviceable.MetaStateService.Goals.goals) {
      // Completed and legacy goals keep their state; only the others are reset.
      if (state.completed || state.isLegacy)
        continue;

      Serviceable.Settings.GetGoal(state.model).OnGameReset(state);
    }
  }

}
}
