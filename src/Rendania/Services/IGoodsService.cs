/*
 * Food and fuel queries over stored goods: AllFood and Fuels are GoodModel arrays, and the count
 * and check methods return integers or flags.
 */
using Rendania.Model;

namespace Rendania.Services {
public interface IGoodsService : IGameService {
  GoodModel[] AllFood { get; }
  GoodModel[] Fuels { get; }
  Good GetAnyPermitedFood(RaceModel race, int amount);
  bool IsAnyFuelStored();
  bool IsAnyFoodStored();
  int CountStoredFood();
  int CountGoodsFrom(ModelTag tag);
}
}
