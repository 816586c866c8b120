/*
 * Gives world-map behaviours static shortcuts to the services held by WorldServices, and a way to
 * put work off until the map is ready.
 */
using System;
using Rendania.Services;
using Rendania.Services.World;

namespace Rendania
{
    public class WorldMB : MB
    {
        public static ICapitalService CapitalService => WorldServices.CapitalService;
        public static IInfluencesService InfluencesService => WorldServices.InfluencesService;
        public static IWorldInputService WorldInputService => WorldServices.WorldInputService;
        public static IWorldPollsService WorldPollsService => WorldServices.WorldPollsService;
        public static IPoolService WorldPoolService => WorldServices.WorldPoolService;

        /// <summary>
        /// Hands the callback to CallWhen with a condition that needs both a world controller and
        /// world services that report they are loaded.
        /// </summary>
        protected void CallWhenMapReady(Action callback)
            => CallWhen(() => WorldController != null && WorldServices.Loaded, callback);
    }
}
