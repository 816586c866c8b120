/*
 * Gives any type marked with the empty IWorldObject interface access to world services through
 * extension methods. Each method ignores the object it is called on and resolves
 * WorldController.Instance again, then walks through WorldServices to the requested service. The
 * results therefore follow whichever instance is current at call time.
 */
using Rendania.Controller;
using Rendania.Services.World;

namespace Rendania.WorldMap
{
    public interface IWorldObject
    {
    }

    public static class IWorldObjectExtensions
    {
        public static IWorldController GetWorldController(this IWorldObject obj) => WorldController.Instance;
        public static IWorldServices GetWorldServices(this IWorldObject obj) => obj.GetWorldController().WorldServices;

        public static IWorldMapService GetWorldMapService(this IWorldObject obj) =>
            obj.GetWorldServices().WorldMapService;

        public static IWorldBlackboardService GetWorldBlackboardService(this IWorldObject obj) =>
            obj.GetWorldServices().WorldBlackboardService;

        public static ICapitalService GetCapitalService(this IWorldObject obj) =>
            obj.GetWorldServices().CapitalService;

        public static IWorldTutorialService GetWorldTutorialService(this IWorldObject obj) =>
            obj.GetWorldServices().WorldTutorialService;

        public static IWorldPollsService GetWorldPollsService(this IWorldObject obj) =>
            obj.GetWorldServices().WorldPollsService;
    }
}
