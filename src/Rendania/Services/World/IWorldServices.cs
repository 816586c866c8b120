/*
 * Groups the world map's services behind one container and exposes each service as a property. It
 * also offers CreateServices, a Load method awaited as a UniTask, a Loaded flag, and Destroy.
 * AddLoadingCallback registers a plain Action alongside the awaitable Load.
 */
using System;
using Cysharp.Threading.Tasks;

namespace Rendania.Services.World
{
    public interface IWorldServices
    {
        public bool Loaded { get; }
        public IWorldMapService WorldMapService { get; }
        public IWorldBlackboardService WorldBlackboardService { get; }
        public IWorldCalendarService WorldCalendarService { get; }
        public ICapitalService CapitalService { get; }
        public IWorldTimeService WorldTimeService { get; }
        public IWorldTutorialService WorldTutorialService { get; }
        public IWorldPathfindingService WorldPathfindingService { get; }
        public IInfluencesService InfluencesService { get; }
        public IPoolService WorldPoolService { get; }
        public IWorldInputService WorldInputService { get; }
        public IWorldPollsService WorldPollsService { get; }

        void CreateServices();
        UniTask Load();
        void Destroy();
        void AddLoadingCallback(Action onComplete);
    }
}
