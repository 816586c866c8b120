/*
 * Declares global workshop limits, read by recipe model or good name, set by good name, and saved
 * or loaded as a whole.
 */
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services {
public interface IWorkshopsService : IGameService {

  public int GetGlobalLimitFor(WorkshopRecipeModel model);
  public int GetGlobalLimitFor(string goodName);
  public void SetGlobalLimitFor(string goodModel, int limit);
  void SaveLimits();
  void LoadLimits();
}
}
