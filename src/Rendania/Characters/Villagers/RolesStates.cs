/*
 * Empty per-role state classes share the villager id from RoleState, and a List extension finds a
 * state by that id; roles register their state with a service on hiring and unregister it on
 * disposal.
 */
using System.Collections.Generic;
using System.Linq;

namespace Rendania.Characters.Villagers
{
    // Saved state of a villager's role; its id is the villager's id.
    public abstract class RoleState
    {
        public int id;
    }

    public class BuilderState : RoleState
    {
    }

    public class ClerkState : RoleState
    {
    }

    public class FarmerState : RoleState
    {
    }

    public class FireKeeperState : RoleState
    {
    }

    public class GathererState : RoleState
    {
    }

    public class ForagerState : RoleState
    {
    }

    public class MinerState : RoleState
    {
    }

    public class WorkshopWorkerState : RoleState
    {
    }

    public class CollectorWorkerState : RoleState
    {
    }

    public class ScoutState : RoleState
    {
    }

    public class BlightFighterState : RoleState
    {
    }

    public class GeologistState : RoleState
    {
    }

    public class RainCatcherWorkerState : RoleState
    {
    }

    public static class RoleStatesExtensions
    {
        /// <summary>
        /// First throws InvalidOperationException when no state has the id, and with duplicate ids
        /// the earliest one in the list wins.
        /// </summary>
        public static T GetById<T>(this List<T> states, int id) where T : RoleState => states.First(s => s.id == id);
    }
}
