using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Buildings
{
public class BuildingBlight : GameMB {
  [SerializeField] BlightCyst[] cysts;

  Building building;
  BlightState state;
  readonly HashSet<BlightCyst> targeted = new();

  public Building Building => building;

  public void SetUp(Building building, BlightState state) {
    this.building = building;
    this.state = state;

    // Cyst views pair with saved cyst states by index, so state.cysts needs at least as many
    // entries as the cysts array.
    for (int i = 0; i < cysts.Length; i++) {
      cysts[i].SetUp(state.cysts[i]);
    }
  }

  public int GetActiveCysts() => state.cysts.Count(c => c.active);

  /// <summary>
  /// Active cysts that no fighter has claimed through Target yet.
  /// </summary>
  public int CountFreeCysts() => cysts.Count(c => c.IsActive && !targeted.Contains(c));

  // the first cyst not grown yet grows; null when all have grown
  public BlightCyst SpawnCyst() {
    var cyst = cysts.FirstOrDefault(c => !c.IsActive);
    cyst?.Activate();
    return cyst;
  }

  // an active cyst that no blight fighter is going to burn yet
  public BlightCyst FindCystToBurn() => cysts.FirstOrDefault(c => c.IsActive && !targeted.Contains(c));

  /// <summary>
  /// Targeting the same cyst twice changes nothing, since the set holds each cyst once.
  /// </summary>
  public void Target(BlightCyst cyst) => targeted.Add(cyst);

  public void Untarget(BlightCyst cyst) => targeted.Remove(cyst);

  public void TransferCysts() => GameMB.BlightService.TransferCysts(building, GetActiveCysts());
}
}
