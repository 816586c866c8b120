/*
 * Per-fuel hearth settings keyed by fuel name string: a burnable flag and an integer priority,
 * each with a getter and a setter.
 */
namespace Rendania.Services {
public interface IHearthService : IGameService {
  bool CanBeBurned(string fuelName);
  void SetCanBeBurned(string fuelName, bool canBeBurned);
  int GetPriority(string fuelName);
  void SetPriority(string fuelName, int prio);
}
}
