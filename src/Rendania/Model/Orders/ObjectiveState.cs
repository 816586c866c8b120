using Rendania.Model.Orders;
using Newtonsoft.Json;

namespace Rendania.Model.Orders
{
    /// <summary>
    /// Mutable progress of a single objective, serialized with its order.
    /// </summary>
    public class ObjectiveState
    {
        public OrderLogicType type;
        public int amount;
        public float floatAmount;
        public bool completed;
        public bool canCount;
        public bool complying;
        public float complyTime;

        // * LogicType   - when some challenge actions occur
        // * Completed   - when logic is finished and there's nothing to add
        // * CanCount    - when logic is in progress and can add new value to amount
        // * Complying   - if challenge requirements are met
        // * ComplyTime  - when timed logic stops growing state amount and starts measuring time of compliance

        public void CopyTo(ObjectiveState target)
        {
            target.type = type;
            target.amount = amount;
            target.floatAmount = floatAmount;
            target.completed = completed;
            target.canCount = canCount;
            target.complying = complying;
            target.complyTime = complyTime;
        }

        /// <summary>
        /// Compares every field, and floats by exact equality, so any change in floatAmount or
        /// complyTime counts as a difference.
        /// </summary>
        public bool IsSame(ObjectiveState target)
        {
            return target.type == type
                && target.amount == amount
                && target.floatAmount == floatAmount
                && target.completed == completed
                && target.canCount == canCount
                && target.complying == complying
                && target.complyTime == complyTime;
        }
    }
}
