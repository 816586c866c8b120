/*
 * Why a villager was lost: it died or it left.
 */
namespace Rendania.Characters.Villagers
{
    public enum VillagerLossType
    {
        Death,
        Leave
    }
}
