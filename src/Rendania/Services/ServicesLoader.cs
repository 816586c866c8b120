/*
 * Starts the loading of every service in the given list at once, then waits, checking on each
 * Update, until all report Loaded; waiting ends early if the controller's token is cancelled.
 */
namespace Rendania.Services
{
  using System.Collections.Generic;
  using System.Linq;
  using Cysharp.Threading.Tasks;
  using UniRx;

  public class ServicesLoader : Serviceable, IServicesLoader
  {
    private readonly List<IService> toLoad = new List<IService>();

    public ServicesLoader(List<IService> toLoad)
    {
      this.toLoad = toLoad;
    }

    public async UniTask Load()
    {
      foreach (var service in toLoad)
        service.Load().Forget();
      await UniTask.WaitUntil(AllServicesLoaded, PlayerLoopTiming.Update, Controller.GetToken());
    }
    
    bool AllServicesLoaded()
    {
      // All returns true for an empty list, so the wait ends on its first check.
      return toLoad.All(s => s.Loaded);
    }
  }
}
