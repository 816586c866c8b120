using System.Collections.Generic;

namespace Rendania.Services {
// The unload limit last set on a building's storage becomes the limit that new buildings of its kind start with.
public class StorageLimitsService : GameService, IStorageLimitsService {

  /// <summary>
  /// Keyed by building name and kept in the buildings state, so the limits stay with the saved
  /// game.
  /// </summary>
  Dictionary<string, int> Limits => Serviceable.StateService.Buildings.storageLimits;

  protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

  /// <summary>
  /// A later change overwrites an earlier one, so only the last one set applies to new buildings.
  /// </summary>
  public void LimitChanged(string building, int limit) => Limits[building] = limit;

  // -1 when no limit was set yet: the storage is then unloaded when full
  public int GetDefaultLimit(string building) => Limits.GetValueOrDefault(building, -1);

}
}
