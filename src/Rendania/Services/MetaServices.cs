/*
 * CreateServices builds each meta service once and stores it both in its typed property and in
 * allServices. It must run before Load, which hands that list in creation order to ServicesLoader.
 * When the loader completes, Load sets Loaded and runs the callbacks queued by AddInitCallback.
 * Destroy calls OnDestroy on every created service.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Services.AWS;

namespace Rendania.Services
{
    public class MetaServices : IMetaServices
    {
        /// <summary>
        /// Services in creation order; empty until CreateServices runs, so Destroy has nothing to
        /// call before then.
        /// </summary>
        private readonly List<IService> allServices = new List<IService>();

        public bool Loaded { get; private set; }
        public IMetaStateService MetaStateService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IGameSaveService GameSaveService { get; private set; }
        public IMetaPerksService MetaPerksService { get; private set; }
        public IMetaConditionsService MetaConditionsService { get; private set; }
        public IMetaEconomyService MetaEconomyService { get; private set; }
        public ITutorialService TutorialService { get; private set; }
        public IWorldStateService WorldStateService { get; private set; }
        public IGoalsService GoalsService { get; private set; }
        public ISavesSupportService SavesSupportService { get; private set; }
        public IStaticRecipesService StaticRecipesService { get; private set; }
        public IIdentityService IdentityService { get; private set; }
        public IDailyService DailyService { get; private set; }
        public IAchivsService AchivsService { get; private set; }
        public ICustomGamesService CustomGamesService { get; private set; }

        public void CreateServices()
        {
            MetaStateService = new MetaStateService();
            allServices.Add(MetaStateService);
            AnalyticsService = new AnalyticsService();
            allServices.Add(AnalyticsService);
            GameSaveService = new GameSaveService();
            allServices.Add(GameSaveService);
            MetaPerksService = new MetaPerksService();
            allServices.Add(MetaPerksService);
            MetaConditionsService = new MetaConditionsService();
            allServices.Add(MetaConditionsService);
            MetaEconomyService = new MetaEconomyService();
            allServices.Add(MetaEconomyService);
            TutorialService = new TutorialService();
            allServices.Add(TutorialService);
            WorldStateService = new WorldStateService();
            allServices.Add(WorldStateService);
            GoalsService = new GoalsService();
            allServices.Add(GoalsService);
            SavesSupportService = new SavesSupportService();
            allServices.Add(SavesSupportService);
            StaticRecipesService = new StaticRecipesService();
            allServices.Add(StaticRecipesService);
            // The identity service is filled by CognitoService.
            IdentityService = new CognitoService();
            allServices.Add(IdentityService);
            DailyService = new DailyService();
            allServices.Add(DailyService);
            AchivsService = new AchivsService();
            allServices.Add(AchivsService);
            CustomGamesService = new CustomGamesService();
            allServices.Add(CustomGamesService);
        }

        public async UniTask Load()
        {
            await new ServicesLoader(allServices).Load();
            // Reached only when the loader completes; if it throws, Loaded stays false and the
            // queued callbacks never run.
            LoadingCompleted();
        }

        /// <summary>
        /// Multicast delegate collecting the callbacks added before loading ends.
        /// </summary>
        private Action loadingCallback;

        private void LoadingCompleted()
        {
            Log.Info("[Loading] Meta Services loading completed!");
            Loaded = true;
            // Callbacks run in the order they were added. The delegate is kept after invoking, but
            // any callback added from now on runs at once instead of joining it.
            loadingCallback?.Invoke();
        }

        public void AddInitCallback(Action callback)
        {
            // After loading, the callback runs synchronously inside this call.
            if (Loaded)
            {
                callback();
                return;
            }

            loadingCallback += callback;
        }

        public void Destroy()
        {
            // Called on every service in creation order; Loaded is left as it is.
            allServices.ForEach(s => s.OnDestroy());
        }
    }
}
