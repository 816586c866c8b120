/*
 * What an effect's context is: nothing, a building, a villager or a deposit.
 */
namespace Rendania.Model.Effects
{
    public enum EffectContextType
    {
        None,
        Building,
        Villager,
        Deposit,
    }
}
