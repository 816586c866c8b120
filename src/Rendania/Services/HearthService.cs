/*
 * Keeps the player's fuel choices in the prefs state. Loading fills the allowed list and the
 * priority map only where they are null, so stored choices survive, and every later read or write
 * goes straight to those two collections.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;

namespace Rendania.Services {
// Which fuels the hearths may burn, and which first: a new game allows the fuels the player allows by default.
public class HearthService : GameService, IHearthService {
  PrefsState Prefs => Serviceable.StateService.Prefs;

  protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

  protected override UniTask OnLoading() {
    Prefs.allowedFuels ??= Serviceable.Settings.Goods
        .Where(g => g.canBeBurned && Serviceable.ClientPrefsService.FuelAllowedByDefault.Contains(g.Name))
        .Select(g => g.Name)
        .ToList();
    Prefs.fuelsPriority ??= new Dictionary<string, int>();
    return base.OnLoading();
  }

  public bool CanBeBurned(string fuelName) => Prefs.allowedFuels.Contains(fuelName);

  public void SetCanBeBurned(string fuelName, bool canBeBurned) {
    // Removing first keeps a fuel in the list at most once, whatever its earlier state; a false
    // flag just leaves it out.
    Prefs.allowedFuels.Remove(fuelName);
    if (canBeBurned) {
      Prefs.allowedFuels.Add(fuelName);
    }
  }

  /// <summary>
  /// A fuel that was never given a priority reads as 0.
  /// </summary>
  public int GetPriority(string fuelName) => Prefs.fuelsPriority.GetValueOrDefault(fuelName);

  public void SetPriority(string fuelName, int prio) => Prefs.fuelsPriority[fuelName] = prio;
}
}
