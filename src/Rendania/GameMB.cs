/*
 * Adds shortcuts to the per-game services, each read through GameServices on every access. It also
 * adds helpers that defer work until the game is active and that check tutorials for the current
 * biome.
 */
using System;
using Rendania.Services;

namespace Rendania
{
    public class GameMB : MB
    {
        public static IHousingService HousingService => GameServices.HousingService;
        public static IInstitutionsService InstitutionsService => GameServices.InstitutionsService;
        public static IMonitorsService MonitorsService => GameServices.MonitorsService;
        public static ITrendsService TrendsService => GameServices.TrendsService;
        public static IHUDService HUDService => GameServices.HUDService;
        public static IOreService OreService => GameServices.OreService;
        public static IPoolService PoolService => GameServices.PoolService;

        /// <summary>
        /// Runs the callback at once if the game is already active. Otherwise it waits, and the
        /// wait is cancelled if this object is destroyed.
        /// </summary>
        protected void CallWhenGameReady(Action callback) => CallWhen(() => IsGameActive, callback);

        protected bool IsAnyTutorial() => TutorialService.IsAnyTutorial(Biome);
    }
}
