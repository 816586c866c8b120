/*
 * Base for needs that each update their status on a villager.
 */
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    public abstract class VillagerNeed : Serviceable
    {
        public abstract void UpdateStatus(Villager villager);
    }
}
