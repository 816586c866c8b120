using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Services.Goals;

namespace Rendania.Services
{
// The meta goals during a game: the monitor counts their progress from the game's events, and at the game's end
// the goals are settled with its result. Completed goals are shown once, on the result screen.
public class GameGoalsService : GameService, IGameGoalsService
{
  readonly GameGoalsMonitor monitor = new GameGoalsMonitor();

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.GladesService,
    Serviceable.OrdersService,
    Serviceable.ReputationService
  };

  protected override UniTask OnLoading()
  {
    // The monitor's subscriptions end together with this service's destroy disposables.
    monitor.Init(destroyDisposables);
    return base.OnLoading();
  }

  public void RecalculateGameGoals() => monitor.RecalculateGameGoals(Serviceable.StateService.GameObjectives.hasWon);

  public List<string> GetUnshownCompletedGoals()
    => Serviceable.MetaStateService.Goals.goals.Where(g => g.completed && !g.shown).Select(g => g.model).ToList();

  public void MarkGoalsAsShown()
  {
    // This marks every completed goal, the ones already shown included, so call it after the
    // unshown ones are displayed.
    foreach (var goal in Serviceable.MetaStateService.Goals.goals.Where(g => g.completed))
      goal.shown = true;
  }
}
}
