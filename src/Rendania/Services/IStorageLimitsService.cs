/*
 * Declares a call that reports a new integer limit for a building named by string, and a read of
 * that building's default limit.
 */
namespace Rendania.Services {
public interface IStorageLimitsService : IGameService {

  void LimitChanged(string building, int limit);
  int GetDefaultLimit(string building);

}
}
