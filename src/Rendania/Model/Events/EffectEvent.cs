/*
 * Pairs a name with an integer amount, carried as one value-type event.
 */
namespace Rendania.Model.Events
{
    public struct EffectEvent
    {
        public string name;
        public int    amount;

        public EffectEvent(string name, int amount)
        {
            this.name   = name;
            this.amount = amount;
        }
    }
}
