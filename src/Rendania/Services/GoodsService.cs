/*
 * Sorts the goods settings into food and fuel lists once on loading, then answers questions about
 * stock against the main storage.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services {
// Goods by kind (food, fuel, tags) and how much of them the main storage holds.
public class GoodsService : GameService, IGoodsService {

  public GoodModel[] AllFood { get; private set; }
  public GoodModel[] Fuels { get; private set; }

  Storage Main => Serviceable.StorageService.Main;

  protected override UniTask OnLoading() {
    // Both arrays are null until loading has run.
    AllFood = Serviceable.Settings.Goods.Where(g => g.eatable).ToArray();
    Fuels = Serviceable.Settings.Goods.Where(g => g.canBeBurned).ToArray();
    return base.OnLoading();
  }

  // the race's permitted food needs first, then the permitted raw food
  public Good GetAnyPermitedFood(RaceModel race, int amount) {
    // Candidates come in order: first the good referenced by each of the race's needs, skipping
    // needs that require an institution or are not permitted, then the permitted raw food. For
    // example, with amount 5, a need good that Main cannot supply 5 of is passed over in favour of
    // the next candidate.
    var food = race.needs
        .Where(n => n.referenceGood != null && !n.requiresInstitution && Serviceable.NeedsService.IsPermited(race, n))
        .Select(n => n.referenceGood)
        .Concat(AllFood.Where(g => Serviceable.NeedsService.IsPermited(g.Name)))
        .FirstOrDefault(g => Main.IsAvailable(g.Name, amount));

    // Returns Good.None when no candidate has the full amount available.
    return food == null ? Good.None : new Good(food.Name, amount);
  }

  public bool IsAnyFuelStored() => Fuels.Any(f => Main.GetAmount(f.Name) > 0);

  public bool IsAnyFoodStored() => Main.HaveAvailableFood();

  public int CountStoredFood() => Main.CountFood();

  public int CountGoodsFrom(ModelTag tag) =>
      Serviceable.Settings.Goods.Where(g => g.tags.Contains(tag)).Sum(g => Main.GetAmount(g.Name));

}
}
