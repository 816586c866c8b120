/*
 * Creates the world-scoped services, loads them together through ServicesLoader, and runs
 * callbacks once they all report Loaded. CreateServices must run before Load, because Load passes
 * on the list that CreateServices fills. The list order is the order in which loads start and in
 * which Destroy calls OnDestroy. Loaded turns true only in LoadingCompleted, which also fires the
 * callbacks queued until then.
 */
namespace Rendania.Services.World
{
  using System;
  using System.Collections.Generic;
  using Rendania.Controller;
  using Cysharp.Threading.Tasks;

  public class WorldServices : IWorldServices
  {
    /// <summary>
    /// Filled only by CreateServices. If Load runs while it is empty, the loader treats that as
    /// already loaded.
    /// </summary>
    private readonly List<IService> allServices = new List<IService>();

    public bool Loaded { get; private set; }
    public IWorldMapService WorldMapService { get; private set; }
    public IWorldBlackboardService WorldBlackboardService { get; private set; }
    public IWorldCalendarService WorldCalendarService { get; private set; }
    public ICapitalService CapitalService { get; private set; }
    public IWorldTutorialService WorldTutorialService { get; private set; }
    public IWorldTimeService WorldTimeService { get; private set; }
    public IWorldPathfindingService WorldPathfindingService { get; private set; }
    public IInfluencesService InfluencesService { get; private set; }
    public IPoolService WorldPoolService { get; private set; }
    public IWorldInputService WorldInputService { get; private set; }
    public IWorldPollsService WorldPollsService { get; private set; }

    /// <summary>
    /// Only these services are created here; the shortcuts in Serviceable expose some of them, not
    /// all.
    /// </summary>
    public void CreateServices()
    {
      WorldMapService = new WorldMapService();
      allServices.Add(WorldMapService);
      WorldBlackboardService = new WorldBlackboardService();
      allServices.Add(WorldBlackboardService);
      WorldCalendarService = new WorldCalendarService();
      allServices.Add(WorldCalendarService);
      CapitalService = new CapitalService();
      allServices.Add(CapitalService);
      WorldTutorialService = new WorldTutorialService();
      allServices.Add(WorldTutorialService);
      WorldTimeService = new WorldTimeService();
      allServices.Add(WorldTimeService);
      WorldPathfindingService = new WorldPathfindingService();
      allServices.Add(WorldPathfindingService);
      InfluencesService = new InfluencesService();
      allServices.Add(InfluencesService);
      WorldPoolService = new PoolService();
      allServices.Add(WorldPoolService);
      WorldInputService = new WorldInputService();
      allServices.Add(WorldInputService);
      WorldPollsService = new WorldPollsService();
      allServices.Add(WorldPollsService);
    }

    public async UniTask Load()
    {
      await new ServicesLoader(allServices).Load();
      LoadingCompleted();
    }
    
    Action loadingCallback;

    
    public void LoadingCompleted()
    {
      Log.Info("[Loading] World Services loading completed!");
      Loaded = true;
      loadingCallback?.Invoke();
    }

    /// <summary>
    /// A callback registered after loading runs at once and synchronously; an earlier one is queued
    /// on the delegate. Either way it runs once, unless LoadingCompleted is invoked again.
    /// </summary>
    public void AddLoadingCallback(Action callback)
    {
      if (Loaded)
      {
        callback();
        return;
      }

      loadingCallback += callback;
    }
    
    /// <summary>
    /// Loaded stays true and the properties keep their references after OnDestroy.
    /// </summary>
    public void Destroy()
    {
      allServices.ForEach(s => s.OnDestroy());
    }
  }
}
