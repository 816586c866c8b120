/*
 * Where a villager speed reward applies: everywhere, on roads or off roads.
 */
namespace Rendania.Model.Effects
{
    public enum VillagerSpeedRewardType
    {
        Global,
        Roads,
        OffRoads,
    }
}
