/*
 * A good option with a name, an amount and a cost.
 */
using Rendania.Model.Meta;

namespace Rendania.Model.State
{
    public class GoodPickState
    {
        public string name;
        public int    amount;
        public int    cost;
    }
}
