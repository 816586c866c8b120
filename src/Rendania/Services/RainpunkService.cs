using System.Linq;
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services {
// The rainpunk water: kept in the main storage up to the tanks' capacity, used by the workshops' engines.
// Where the blight is active, every so much water used spawns cysts around the workshop that used it.
public class RainpunkService : GameService, IRainpunkService {

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
  };

  public bool HasWater(WaterModel water) => CountWaterLeft(water) > 0;

  public int CountWaterLeft(WaterModel water) => Serviceable.StorageService.Main.GetAmount(water.good.Name);

  /// <summary>
  /// the configured capacity plus the effects' bonus, e.g. 50 + 10 = 60.
  /// </summary>
  public int CountTanksCapacity(WaterModel water) =>
      Serviceable.Settings.rainpunkConfig.tanksCapacity + Serviceable.StateService.Effects.bonusWaterTanksCapacity;

  public bool AreTanksFull(WaterModel water) => CountWaterLeft(water) >= CountTanksCapacity(water);

  public int GetWaterPerCysts() => Serviceable.EffectsService.GetWaterPerCyst();

  public bool IsWaterSpawningBlight() => Serviceable.ConditionsService.IsBlightActive();

  public void UseWater(Workshop workshop) {
    var water = workshop.GetWaterType();
    Serviceable.StorageService.Main.Remove(new Good(water.good.Name, 1));
    Serviceable.GameBlackboardService.OnWaterUsed.OnNext(workshop);

    // the stats count the water used
    if (IsWaterSpawningBlight() && Serviceable.StateService.Stats.waterUsed.Values.Sum() % GetWaterPerCysts() == 0) {
      // the count is summed over all water types, so with 10 water per cyst, cysts come on the
      // 10th, 20th, 30th unit used in total; a per-cyst amount of zero would throw on the modulo.
      Serviceable.BlightService.AddCysts(workshop, RNG.RollIterations(0, Serviceable.EffectsService.GetBlightRate()));
    }
  }
}
}
