/*
 * Keeps a hearth supplied. Each call asks the hearth for a fuel, and if one is found and the
 * hearth needs it, it runs a delivery that hands the good to the hearth through AddFuel.
 */
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works at a hearth: brings fuel from the main storage whenever the fire has room for it.
    public class FireKeeper : WorkplaceRole<Hearth>
    {
        private readonly FireKeeperState state;

        /// <summary>
        /// Only this constructor registers a fresh state. The restoring one adopts the given state
        /// as it is.
        /// </summary>
        public FireKeeper(Villager villager, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new FireKeeperState { id = villager.Id };
            StateService.Register(state);
        }

        public FireKeeper(Villager villager, FireKeeperState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var fuel = Workplace.FindFuel();
            if (!fuel.IsNone() && Workplace.NeedsFuel(fuel))
            {
                Run(() => DeliverToWorkplace(fuel, AnimHookType.Resting, g => Workplace.AddFuel(g)));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }
    }
}
