using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;

namespace Rendania.Services {
// An institution's active effects work while it stands finished with at least their least number of workers. The
// effects applied are kept in the state, once for each institution that grants them.
public class InstitutionsService : GameService, IInstitutionsService {

  private List<string> Active => Serviceable.StateService.BuildingsEffects.activeInstitutionsEffects;

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.StateService
  };

  public void Register(Institution institution) => UpdateEffects();

  public void Unregister(Institution institution) => UpdateEffects();

  public void WorkerJoined(Institution institution) => UpdateEffects();

  public void WorkerLeft(Institution institution) => UpdateEffects();

  private void UpdateEffects() {
    // An institution counts only when finished and not removed, each effect once its worker
    // minimum is met. Two institutions granting one effect list it twice.
    var granted = Serviceable.BuildingsService.Institutions.Values
      .Where(i => i.state.finished && !i.IsRemoved.Value)
      .SelectMany(i => i.model.activeEffects.Where(e => i.CountWorkers() >= e.minWorkers))
      .Select(e => e.effect)
      .ToList();

    // Active and granted match one for one: each kept name uses up one granted entry. With Active
    // [A, A] and granted [A], one A is removed.
    foreach (var name in Active.ToList()) {
      var effect = granted.Find(e => e.Name == name);
      if (effect != null) {
        granted.Remove(effect);
        continue;
      }

      Active.Remove(name);
      Serviceable.Settings.GetEffect(name).Remove();
    }

    // What is left in granted is new and gets applied once per entry.
    foreach (var effect in granted) {
      Active.Add(effect.Name);
      effect.Apply();
    }
  }
}
}
