/*
 * Same name-and-amount pair as the integer event, but with a float amount.
 */
namespace Rendania.Model.Events
{
    public struct EffectFloatEvent
    {
        public string name;
        public float  amount;

        public EffectFloatEvent(string name, float amount)
        {
            this.name   = name;
            this.amount = amount;
        }
    }
}
